/*
 * Groups a node's identity and restore-behaviour settings, both created for the same node wrapper.
 * Init prepares both against the master. For uploaded devices it then runs the identity's
 * after-upload step.
 */
using System;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
	[Serializable]
	public class NodeSettings
	{
		Identity m_pIdentity;

		RestoreBehavior m_pRestoreBehavior;

		NodeWrapper m_pNode;

		public Identity _pIdentity { get { return this.m_pIdentity; } }
		public RestoreBehavior _pRestoreBehavior { get { return this.m_pRestoreBehavior; } }

		public NodeSettings(NodeWrapper pNode)
		{
			this.m_pNode = pNode;
			this.m_pIdentity = new Identity(this.m_pNode);
			this.m_pRestoreBehavior = new RestoreBehavior(this.m_pNode);
		}

		/// <summary>
		/// Order: identity init, then restore behaviour init, then AfterUpload only when bUploaded
		/// is true.
		/// </summary>
		public void Init(MasterNodeWrapper pMaster, bool bUploaded)
		{
			this._pIdentity.Init();
			this.m_pRestoreBehavior.Init(pMaster);

			//! Adjust Product and Serial Number to remote when device is MODULAR.
			if (bUploaded)
			{
				this.m_pIdentity.AfterUpload(pMaster);
			}
		}

		public void SetRestoreBehaviorToDCF(MasterNodeWrapper pMaster)
		{
			this.m_pRestoreBehavior.SetDCF(pMaster);
		}

		public void SetIdentificationSettings()
		{
			//! Write to CoBrickLib.
			this.m_pIdentity.SetIdentificationSettings();
		}
	}
}
