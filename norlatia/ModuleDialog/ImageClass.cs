using System;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using norlatia.Misc;

namespace ModuleDialog
{
	/// <summary>
	/// This class provides default images for #1 Coupler
	/// and #2 Module images, if there are no custom image
	/// files found.
	/// </summary>
	public class DefaultImages
	{
		const string m_strImageFolderName = "Images";
		const string m_strDefaultCoupler = "Main.bmp";
		const string m_strDefaultModule = "Module.bmp";
		Image m_bmpDefaultCoupler, m_bmpDefaultModule;
		public virtual bool HasCustomImage
		{
			get{ return false; }
		}
		public Image _bmpDefaultCoupler
		{
			get{ return m_bmpDefaultCoupler; }
		}
		public Image _bmpDefaultModule
		{
			get{ return m_bmpDefaultModule; }
		}
		/// <summary>
		/// Created eagerly, so the images are loaded on first use of the class and the catalog path
		/// must already be set by then.
		/// </summary>
		private static DefaultImages m_pInstance = new DefaultImages();
		public static DefaultImages _Instance
		{
			get{ return m_pInstance; }
		}
		private void LoadDefaultImages()
		{
			Assembly _assembly = Assembly.GetExecutingAssembly();
			// for Cobrick, we need to access the catalog folder, not
			// the ConfigGui folder
			string _strImageFolder = Path.Combine(Path.GetDirectoryName(NORLATIAConfig._strSourceCatalogCore),
                m_strImageFolderName);
			try 
			{
				m_bmpDefaultCoupler = new Bitmap(Path.Combine(_strImageFolder, m_strDefaultCoupler));
			}
			catch
			{
				// The catalog bitmap is preferred; any failure to open it falls back to the copy
				// embedded in this assembly under this resource name.
				m_bmpDefaultCoupler = new Bitmap(_assembly.GetManifestResourceStream
					("norlatia.ModuleDialog.Main.bmp"));
			}
			try 
			{
				m_bmpDefaultModule = new Bitmap(Path.Combine(_strImageFolder, m_strDefaultModule));
			}
			catch
			{
				m_bmpDefaultModule = new Bitmap(_assembly.GetManifestResourceStream
					("norlatia.ModuleDialog.Module.bmp"));
			}	
		}
		public DefaultImages()
		{
			LoadDefaultImages();
		}
	}

	/// <summary>
	/// The responsibility of this class are
	/// 1) Open XML file, and read in modules list, with associated image files
	/// 2) Set images for all modules, if they are specified in XML file
	/// </summary>
	public class CustomImageProvider : ImageProvider
	{
		protected const string m_Filename = "modules.xml";
		protected string m_CurrentDir;
		protected DataSet m_DataSet = new DataSet();
		protected bool m_bImageLoaded = false;
		public virtual bool HasCustomImage
		{
			get{ return m_bImageLoaded; }
		}
		public CustomImageProvider()
		{
		}
		/// <summary>
		/// In this function, we'll get the path to modules.xml, and load it up
		/// </summary>
		public virtual void Load(string path)
		{
			FileInfo info = new FileInfo(Path.Combine(path, m_Filename));
			
			if(!info.Exists)
			{
				m_bImageLoaded = false;
				return;
			}

			try
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				// DTDs are ignored and no resolver is set, so external entities in the file are
				// never fetched.
				settings.DtdProcessing = DtdProcessing.Ignore;
				settings.XmlResolver = null;
				using(XmlReader reader = XmlReader.Create(info.FullName, settings))
				{
					// ReadXml adds to the existing DataSet, so calling Load twice on one provider
					// merges both files' tables.
					m_DataSet.ReadXml(reader, XmlReadMode.Auto);
				}
			}
			catch 
			{
				m_bImageLoaded = false;
				return;
			}
			
			m_DataSet.AcceptChanges();

			m_CurrentDir = path;
			m_bImageLoaded = true;
		}

		public Image GetModuleImage(int id)
		{
			if(m_bImageLoaded)
			{
				DataTable dataTable = m_DataSet.Tables["Module"];
				try
				{
					foreach(DataRow r in dataTable.Rows)
					{
						object[] m = r.ItemArray;
						// The first column must hold the module id as a string and the second the
						// image file name relative to the loaded folder.
						int n = int.Parse((string)m[0]);
						if(n == id)
						{
							// The first matching row wins; a duplicate id later in the table is
							// never reached.
							return Image.FromFile(Path.Combine(m_CurrentDir, 
								(m[1] as string)));
						}
					}
				}
				catch
				{

				}
			}
			// Id 0 denotes the coupler; every other id gets the generic module picture.
			if(id == 0)
			{
				return DefaultImages._Instance._bmpDefaultCoupler;
			}
			else
			{
				return DefaultImages._Instance._bmpDefaultModule;
			}
		}

	}

	//---------------IMAGE-PROVIDER-CREATOR START---------//
	public static class ImageProviderCreator
	{
		static public CustomImageProvider Create(string strKey)
		{
			// Only this exact key gets the LORMENEX provider; any other key, including one differing
			// only in case, gets the plain provider. A null key throws here.
			if(strKey.Equals("PFHTB_001E"))
			{
				return new LORMENEXImageProvider();
			}
			return new CustomImageProvider();
		}
	}
	//---------------IMAGE-PROVIDER-CREATOR END---------//

	//---------------LORMENEXImageProvider---------//
	public class LORMENEXImageProvider : CustomImageProvider
	{
		const string m_strLORMENEXFolderName = "LORMENEX_Images";
		public override bool HasCustomImage
		{
			// Reports true even when Load found no file, so callers still get the defaults through
			// GetModuleImage.
			get{ return true; }
		}
		/// <summary>
		/// The path argument is ignored; the folder is always LORMENEX_Images beside the catalog file.
		/// </summary>
		public override void Load(string path)
		{
			// the catalog folder is one level above comfigGui folder,
			// thus we need to go up one level
			string _strFolder = Path.GetDirectoryName(NORLATIAConfig._strSourceCatalogCore);
			_strFolder = Path.Combine(_strFolder, m_strLORMENEXFolderName);
			FileInfo info = new FileInfo(Path.Combine(_strFolder, m_Filename));
			
			if(!info.Exists)
			{
				m_bImageLoaded = false;
				return;
			}

			try
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Ignore;
				settings.XmlResolver = null;
				using(XmlReader reader = XmlReader.Create(info.FullName, settings))
				{
					m_DataSet.ReadXml(reader, XmlReadMode.Auto);
				}
			}
			catch 
			{
				m_bImageLoaded = false;
				return;
			}
			
			m_DataSet.AcceptChanges();

			m_CurrentDir = _strFolder;
			m_bImageLoaded = true;
			return;
		}
	}
	//--------------END---LORMENEXImageProvider-----//

}
