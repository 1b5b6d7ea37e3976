/*
 * A button that opens context help for the control that last received focus, looking up a help
 * file and topic for it in a manual XML document shared by all instances. SetForm or SetControl
 * registers a root control, and DigParent then walks the whole tree. For each control it hooks
 * Enter and HelpRequested, resolves the help path and topic through GetHelpData, caches them in
 * two hashtables keyed by control, and configures the HelpProvider for F1. A plain click shows
 * help for the cached target, while a click with only Ctrl held exports the root's control tree
 * into the manual data file. The manual is loaded once on first use, and a load failure is kept in
 * a static flag that blocks help and shows an error instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace norlatia.Misc
{
    /// <summary>
    /// Summary description for HelpButton.
    /// </summary>
    public class HelpButton : Button
    {
        #region 定数
        private const string XPATH_GET_DEFAULT = "/manual/language[@code='{0}']/default";
        private const string LANG_EN = "en";
        private const string PATH = "path";
        /// <summary>
        /// Language templates keep {0} for a culture name until lookup time; the form and component
        /// templates take control names and are appended after the language step.
        /// </summary>
        private const string XPATH_LANGUAGE = "/manual/language[@code='{0}']";
        private const string XPATH_FORM = "/form[@name='{0}']";
        private const string XPATH_COMPONENT = "/component[@name='{0}']";
        private const string HELP = "help";
        private const string TOPIC = "topic";
        #endregion
        #region メンバ変数
        /// <summary>
        /// Help file paths and topic keys, cached per registered control by DigParent and read by
        /// HelpEventHandlerImpl and ShowHelpForControl.
        /// </summary>
        private Hashtable m_pHashPath = new Hashtable();
        private Hashtable m_pHashTopic = new Hashtable();
        /// <summary>
        /// Last focused control other than this button; it starts as the root, so a click before
        /// any focus change shows the root's help.
        /// </summary>
        private Control	m_ctrlPrevActive;
        /// <summary>
        /// True only after SetControl; in that mode, F1 on non-tab controls is marked handled
        /// instead of being left to the HelpProvider.
        /// </summary>
        private bool m_bIsNotForm;
        private Control	m_ctrlRoot;
        /// <summary>
        /// Static, so one failed load turns off help for every HelpButton in the process.
        /// </summary>
        private static bool m_bLoadError;
        private static XmlDocument m_pManual;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.HelpProvider m_helpProvider;
        private static XmlDocument Manual
        {
            get
            {
                try
                {
                    // The document is assigned before Load runs, so if Load throws, the flag is
                    // set and later calls return that same unloaded document without retrying.
                    if (m_pManual == null)
                    {
                        m_pManual = new XmlDocument();
                        m_pManual.Load(Misc.HelpButton.GetManualXMLPath(false));
                    }
                }
                catch
                {
                    m_bLoadError = true;
                }
                return m_pManual;
            }
        }
        #endregion
        #region メンバメソッド
        /// <summary>
        /// Finds the help path and topic by trying XPath entries from the deepest component up to
        /// the form, first in the current UI language and then in English. It returns true at the
        /// first node whose help attribute parses as true. ctrlTarget must be m_ctrlRoot or a
        /// descendant of it. A missing help, path or topic attribute on a candidate node, or a help
        /// value other than true or false, throws out of this method.
        /// </summary>
        private bool GetHelpData(Control ctrlTarget, out string strPath, out string strTopic)
        {
            string strLang = CultureInfo.CurrentUICulture.Name;
            strPath = string.Empty;
            strTopic = string.Empty;
            List<string> pList = new List<string>();

            // ターゲットからルートへ
            for (; (ctrlTarget != m_ctrlRoot); ctrlTarget = ctrlTarget.Parent)
            {
                pList.Add(ctrlTarget.Name);
            }
            string strPathDef = string.Empty;
            // The default path comes from the language's default element, falling back to English;
            // any failure leaves it empty.
            try
            {
                XmlNode node = Manual.SelectSingleNode(string.Format(XPATH_GET_DEFAULT, strLang));
                if (node == null)
                {
                    node = Manual.SelectSingleNode(string.Format(XPATH_GET_DEFAULT, LANG_EN));
                }
                if (node != null)
                {
                    strPathDef = node.Attributes[PATH].Value;
                }
            }
            catch
            {
            }
            pList.Reverse();
            string strEntry = XPATH_LANGUAGE + 
                string.Format(XPATH_FORM, m_ctrlRoot.Name);

            List<String> pxpath = new List<string>();
            pxpath.Add(strEntry);
            string tstr = strEntry;
            // Each step extends the previous path, so for panel1 then btnOK the list holds form,
            // form/component[panel1] and form/component[panel1]/component[btnOK]. Reversing it
            // puts the deepest entry first, so a control without its own enabled entry gets the
            // nearest enabled ancestor's help.
            foreach (string strName in pList)
            {
                tstr += string.Format(XPATH_COMPONENT, strName);
                pxpath.Add(tstr);
            }
            pxpath.Reverse();
            foreach (string strXPath in pxpath)
            {
                XmlNode NodeDst = Manual.SelectSingleNode(
                    string.Format(strXPath, strLang));
                if ((NodeDst != null) &&
                    (bool.Parse(NodeDst.Attributes[HELP].Value)))
                {
                    //可変する
                    strPath = NodeDst.Attributes[PATH].Value;
                    // An empty path attribute means the language default found above is used.
                    if (strPath.Length == 0)
                    {
                        strPath = strPathDef;
                    }
                    strTopic = NodeDst.Attributes[TOPIC].Value;
                    return true;
                }
                //指定言語が存在しない場合には英語を読む
                if (strLang != LANG_EN)
                {
                    NodeDst = Manual.SelectSingleNode(
                        string.Format(strXPath, LANG_EN));
                    if ((NodeDst != null) &&
                        (bool.Parse(NodeDst.Attributes[HELP].Value)))
                    {
                        //可変する
                        strPath = NodeDst.Attributes[PATH].Value;
                        if (strPath.Length == 0)
                        {
                            strPath = strPathDef;
                        }
                        strTopic = NodeDst.Attributes[TOPIC].Value;
                        return true;
                    }
                }
            }
            // No enabled entry in either language on the whole chain, so both outputs stay empty.
            return false;
        }
        private void FocusEntered(object sender, EventArgs e)
        {
            // The button may itself sit inside the registered tree; skipping it keeps the target
            // from becoming the button when it takes focus on click.
            if (sender != this)
            {
                m_ctrlPrevActive = (Control)sender;
            }
        }
        /// <summary>
        /// Runs for F1 on any registered control. A TabControl shows help for its selected page
        /// from the cache. In form mode, the provider's namespace is set to this control's cached
        /// file and the event is left unhandled. In SetControl mode, or after a manual load
        /// failure, the event is marked handled.
        /// </summary>
        private void HelpEventHandlerImpl(object sender, HelpEventArgs hlpevent)
        {
            if (m_bLoadError == false)
            {
                if (sender is TabControl)
                {
                    //タブコントロールだった
                    TabControl tabSender = sender as TabControl;
                    this.ShowHelpForControl(tabSender.SelectedTab);
                    hlpevent.Handled = true;
                }
                else if (this.m_bIsNotForm == false)
                {
                    //ヘルププロバイダにmanualへのパスを追加
                    this.m_helpProvider.HelpNamespace = (string)this.m_pHashPath[sender];
                }
                else
                {
                    //StatusBarもヘルプなしにする
                    hlpevent.Handled = true;
                }
            }
            else
            {
                //manual.xmlを読み込む事が出来なかった
                norlatia.Misc.Utility.ShowErrorMessage(this, norlatia.Misc.Messages.ERMSG_MANUAL_XML);
                hlpevent.Handled = true;
            }
        }
        #endregion
        #region 生成/消滅
        public HelpButton()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region コンポーネント デザイナで生成されたコード
        private void InitializeComponent()
        {
            this.m_helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            this.Click += new System.EventHandler(this.HelpButton_Click);
            this.ResumeLayout(false);
        }
        #endregion
        #region オーバライド
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        /// <summary>
        /// XmlNode に属性を追加します。
        /// </summary>
        /// <param name="pNode">属性を追加する対象XmlNode</param>
        /// <param name="strName">属性のname値</param>
        /// <param name="bHelp">属性のhelp値</param>
        private void CreateAttributes(XmlNode pNode,
            string strName,
            bool bHelp)
        {
            // Adds name, an empty path, an empty topic and help, in that order. bool.ToString
            // gives True or False, which bool.Parse in GetHelpData accepts.
            XmlAttributeCollection attributes = pNode.Attributes;
            XmlAttribute xmlAttr = pNode.OwnerDocument.CreateAttribute("name");
            xmlAttr.Value = strName;
            attributes.Append(xmlAttr);
            attributes.Append(pNode.OwnerDocument.CreateAttribute(PATH));
            attributes.Append(pNode.OwnerDocument.CreateAttribute(TOPIC));
            xmlAttr = pNode.OwnerDocument.CreateAttribute(HELP);
            xmlAttr.Value = bHelp.ToString();
            attributes.Append(xmlAttr);
        }
        /// <summary>
        /// ctrlParent の子バインディングオブジェクトXmlNode を生成します。
        /// </summary>
        /// <param name="ctrlParent">親コントロール</param>
        /// <param name="pNode">親コントロールのXmlNode</param>
        private void CreateChild(Control ctrlParent, XmlNode pNode)
        {
            // Depth-first: each child gets a component element with help False, and its own
            // children nest inside it, the same chain GetHelpData builds as XPath.
            XmlElement pItsChild = null;
            foreach (Control ctrlChild in ctrlParent.Controls)
            {
                pItsChild = pNode.OwnerDocument.CreateElement("component");
                CreateAttributes(pItsChild, ctrlChild.Name, false);
                pNode.AppendChild(pItsChild);
                CreateChild(ctrlChild, pItsChild);
            }
        }
        /// <summary>
        /// XmlDocument を生成します。
        /// </summary>
        private XmlDocument CreateXML()
        {
            // The skeleton is manual > language with code en > form named after the root with help
            // True, which holds the component tree.
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode manual = xmlDoc.CreateElement("manual");
            xmlDoc.AppendChild(manual);
            manual = manual.AppendChild(xmlDoc.CreateElement("language"));
            manual.Attributes.Append(xmlDoc.CreateAttribute("code")).Value = "en";
            manual = manual.AppendChild(xmlDoc.CreateElement("form"));
            CreateAttributes(manual, m_ctrlRoot.Name, true);
            CreateChild(m_ctrlRoot, manual);
            return xmlDoc;
        }
        #endregion
        #region イベント処理
        /// <summary>
        /// コントロールを登録
        /// </summary>
        /// <param name="ctrlParent"></param>
        public void SetControl(Control ctrlParent)
        {
            // Switches F1 handling to control mode; SetForm leaves this flag false.
            this.m_bIsNotForm = true;
            this.m_ctrlRoot = ctrlParent;
            this.m_ctrlPrevActive = ctrlParent;
            DigParent(ctrlParent);
        }
        /// <summary>
        /// フォーム画面を登録
        /// </summary>
        /// <param name="ctrlParent"></param>
        public void SetForm(Form ctrlParent)
        {
            this.m_ctrlRoot = ctrlParent;
            this.m_ctrlPrevActive = ctrlParent;
            DigParent(ctrlParent);
        }
        /// <summary>
        /// Recursively registers a control and all its descendants. Events are hooked before the
        /// try, so a control still tracks focus and F1 even if its help lookup throws. Registering
        /// a control twice makes Hashtable.Add throw on the duplicate key; the catch swallows that
        /// and skips the HelpProvider setup for it.
        /// </summary>
        private void DigParent(Control ctrlParent)
        {
            ctrlParent.Enter += new EventHandler(this.FocusEntered);
            //ヘルプフレンド
            ctrlParent.HelpRequested += new HelpEventHandler(this.HelpEventHandlerImpl);
            try
            {
                string strPath;
                string strKey;
                // The return value is ignored; with no match the path is empty, and the cached
                // file becomes the Manual folder path itself.
                this.GetHelpData(ctrlParent, out strPath, out strKey);
                this.m_pHashPath.Add(ctrlParent, GetManualCHMPath(strPath));
                this.m_pHashTopic.Add(ctrlParent, strKey);
                if (this.m_helpProvider.CanExtend(ctrlParent))
                {
                    this.m_helpProvider.SetShowHelp(ctrlParent, true);
                    if(strKey.Length != 0)
                    {
                        this.m_helpProvider.SetHelpNavigator(ctrlParent, HelpNavigator.Topic);
                        this.m_helpProvider.SetHelpKeyword(ctrlParent, strKey);
                    }
                }
            }
            catch
            {
            }
            foreach (Control cholld in ctrlParent.Controls)
            {
                DigParent(cholld);
            }
        }
        /// <summary>
        /// ヘルプ画面ひらく
        /// </summary>
        private void ShowHelpForControl(object pTarget)
        {
            try
            {
                string strHelpFile = string.Empty;
                string strHelpTopic = string.Empty;
                // Both lookups give null for a control that was never registered, and then no help
                // window is opened.
                strHelpFile = this.m_pHashPath[pTarget] as string;
                strHelpTopic = this.m_pHashTopic[pTarget] as string;
                if (strHelpFile != null)
                {
                    if (strHelpTopic != null && strHelpTopic.Length != 0)
                    {
                        Help.ShowHelp(this, strHelpFile,
                            HelpNavigator.Topic, strHelpTopic);
                    }
                    else
                    {
                        Help.ShowHelp(this, strHelpFile);
                    }
                }
                // After the help call, the root still being the active form shows the
                // topic-missing error; this also happens when no file was cached for the target.
                if (Form.ActiveForm == m_ctrlRoot)
                {
                    //トピックが見つからなかった
                    norlatia.Misc.Utility.ShowErrorMessage(this, norlatia.Misc.Messages.ERMSG_HELP_TOPICMISSING);
                }
            }
            catch
            {
                //ヘルプエラー
                Utility.ShowErrorMessage(this, Messages.ERMSG_HELP_NOTOPEN);
            }
        }
        /// <summary>
        /// ヘルプボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HelpButton_Click(object sender, EventArgs e)
        {
            //コントロール　XMLファイルを保存
            if (Control.ModifierKeys == Keys.Control)
            {
                // ModifierKeys is compared for equality, so export runs only with Ctrl alone;
                // Ctrl+Shift falls through to showing help.
                ExtractControls();
            }
            else
            {
                // The flag is already set by now if loading failed, because registration calls
                // GetHelpData, which reads Manual.
                if (m_bLoadError == false)
                {
                    ShowHelpForControl(this.m_ctrlPrevActive);
                }
                else
                {
                    //manual.xmlを読み込む事が出来なかった
                    norlatia.Misc.Utility.ShowErrorMessage(this, norlatia.Misc.Messages.ERMSG_MANUAL_XML);
                }
            }
        }
        /// <summary>
        /// manualファイルのパスを返します
        /// </summary>
        private static string GetManualXMLPath(bool bDataFile)
        {
            // Builds NORLATIA\manual under the executing assembly's folder, with xml as the
            // extension for reading help or dat when bDataFile is true, as ExtractControls asks.
            String strPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            strPath = System.IO.Path.GetDirectoryName(strPath);
            strPath = System.IO.Path.Combine(strPath, "NORLATIA");
            strPath = System.IO.Path.Combine(strPath, "manual");
            // ChangeExtension adds the extension to the final "manual" segment, e.g.
            // "...\NORLATIA\manual.xml".
            strPath = System.IO.Path.ChangeExtension(strPath, (bDataFile ? "dat" : "xml"));
            return strPath;
        }
        private static string GetManualCHMPath(string strPath)
        {
            // strPath is joined by plain concatenation rather than Path.Combine, so it must begin
            // with a separator; \en\a.chm gives <exe folder>\Manual\en\a.chm.
            string strResult = Path.GetDirectoryName(Application.ExecutablePath);
            strResult = Path.Combine(strResult, "Manual");
            strResult += strPath;
            return strResult;
        }
        /// <summary>
        /// Writes only when the data file already exists. The new form node replaces the root
        /// form's entry under the English language, or is appended if that entry is absent; if the
        /// file has no English language element, nothing is written.
        /// </summary>
        private void ExtractControls()
        {
            //コントロール　XMLファイルを保存
            XmlDocument dstDoc = CreateXML();
            string strPath = GetManualXMLPath(true);
            //言語選択してないので英語に決め打ち
            if (File.Exists(strPath))
            {
                try
                {
                    // srcNode is taken before Load replaces the document's contents; it still
                    // belongs to dstDoc, so it can be inserted into the loaded tree without
                    // importing.
                    XmlNode srcNode = dstDoc.SelectSingleNode(string.Format("/manual/language[@code='en']/form[@name='{0}']", m_ctrlRoot.Name));
                    using (XmlTextReader Reader = new XmlTextReader(strPath))
                    {
                        dstDoc.Load(Reader);
                    }
                    XmlNode nodeTarget = dstDoc.SelectSingleNode(string.Format("/manual/language[@code='en']/form[@name='{0}']", m_ctrlRoot.Name));
                    if (nodeTarget != null)
                    {
                        //置き換えて
                        nodeTarget.ParentNode.ReplaceChild(srcNode, nodeTarget);
                    }
                    else
                    {
                        XmlNode nodeParent = dstDoc.SelectSingleNode("/manual/language[@code='en']");
                        if (nodeParent != null)
                        {
                            nodeParent.AppendChild(srcNode);
                        }
                        else
                        {
                            return;
                        }
                    }
                    using (XmlTextWriter Writer = new XmlTextWriter(strPath, System.Text.Encoding.UTF8))
                    {
                        Writer.Formatting = System.Xml.Formatting.Indented;
                        dstDoc.WriteTo(Writer);
                    }
                }
                //ドキュメント異常ならばかまわず上書き
                catch (System.Xml.XmlException)
                {
                    // A fresh skeleton is built and written, so the file then holds only this
                    // form's entry. Errors other than XmlException are not caught and leave this
                    // method.
                    dstDoc = CreateXML();
                    using (XmlTextWriter Writer = new XmlTextWriter(strPath, System.Text.Encoding.UTF8))
                    {
                        Writer.Formatting = System.Xml.Formatting.Indented;
                        dstDoc.WriteTo(Writer);
                    }
                }
            }
        }
        #endregion
    }
}
