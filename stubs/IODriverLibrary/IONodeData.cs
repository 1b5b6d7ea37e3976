// Stand-in for the host tool's IO-driver SDK (ComSystem.IODriver.Library), which cannot be had here.
using System;

namespace ComSystem.IODriver.Library
{
	/// <summary>Data of one node of a driver's IO tree, as the host keeps and saves it.</summary>
	[Serializable]
	public abstract class IONodeData
	{
		/// <summary>Position of the node among its siblings.</summary>
		protected int index;

		protected IONodeData(int index)
		{
			this.index = index;
		}

		/// <summary>Restores the data from the bytes that GetBytes gave when the tree was saved.</summary>
		protected IONodeData(int index, byte[] bytes)
		{
			this.index = index;
			FromBytes(index, bytes);
		}

		public int Index { get { return index; } set { index = value; } }
		public virtual int Level { get { return 0; } }
		public virtual int ID { get; set; }
		public virtual bool IsUseVarID { get { return false; } }
		public virtual int VarID { get; set; }
		public virtual int DevOffset { get; set; }
		public virtual int BitNo { get; set; }

		public abstract IONodeData Clone();
		public abstract byte[] GetBytes();
		protected abstract void FromBytes(int index, byte[] bytes);
	}
}
