/*
 * Wraps a ProjectServer so that every call on it, including construction and disposal, runs inside
 * CoBrickThread.ExecuteWithLock. Methods that produce a Project wrap it in a GuardedProject after
 * the locked call returns.
 */
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.ThreadGuarding
{
	public class GuardedPrjServer
	{
		ProjectServer m_ProjectServer;

		public GuardedPrjServer()
		{
			CoBrickThread.ExecuteWithLock(delegate
			{
				this.m_ProjectServer = new ProjectServer();
			});
		}

		/// <summary>
		/// The out value is captured by the delegate, assigned inside the lock, and wrapped once
		/// ExecuteWithLock returns.
		/// </summary>
		public void CloneProject(string aPath, string aName, string aNewPath, string aNewName, out GuardedProject aClone)
		{
			Project pProject = null;

			CoBrickThread.ExecuteWithLock(delegate
			{
				this.m_ProjectServer.CloneProject(aPath, aName, aNewPath, aNewName, out pProject);
			});

			//! Wrap the project.
			aClone = new GuardedProject(pProject);

		}
		public void CloseProject(GuardedProject aProject)
		{
			CoBrickThread.ExecuteWithLock(delegate
			{
				// Passes the underlying project from the guarded wrapper.
				this.m_ProjectServer.CloseProject(aProject.IProject);
			});
		}
		public void CreateProject(string aPath, string aName, ProjectInfoResources aResources, ProjectInfoCommPar aCommPars, out GuardedProject aProject)
		{
			Project pProject = null;

			CoBrickThread.ExecuteWithLock(delegate
			{
				this.m_ProjectServer.CreateProject(aPath, aName, aResources, aCommPars, out pProject);
			});

			aProject = new GuardedProject(pProject);

		}
	
		public void DeleteProject(string aPath, string aName)
		{
			CoBrickThread.ExecuteWithLock(delegate
			{
				this.m_ProjectServer.DeleteProject(aPath, aName);
			});
		}
		/// <summary>
		/// The null check makes repeated calls do nothing. Other methods called after Dispose would
		/// use a null server.
		/// </summary>
		public void Dispose()
		{
			if(this.m_ProjectServer != null)
			{
				CoBrickThread.ExecuteWithLock(delegate
				{
					this.m_ProjectServer.Dispose();
				});
				this.m_ProjectServer = null;
			}
			
		}
		public void OpenProject(string aPath, string aName, out GuardedProject aProject)
		{
			Project pProject = null;

			CoBrickThread.ExecuteWithLock(delegate
			{
				this.m_ProjectServer.OpenProject(aPath, aName, out pProject);
			});

			//! Wrap the project.
			aProject = new GuardedProject(pProject);
		}
	}
}
