// Stand-in for the native CoBrick CANopen engine, which cannot be had here. The project server:
// creates, opens, clones, closes and deletes projects, each kept in its folder "<path><name>.fbr"
// (ProjectFile.cs).
using System;
using System.Collections.Generic;
using System.IO;

namespace Belrilor.BrickInterop.CanOpen
{
    public class ProjectServer
    {
        private readonly List<Project> m_lstOpen = new List<Project>();

        private static string FolderOf(string strPath, string strName)
        {
            if (string.IsNullOrEmpty(strName))
            {
                throw EngineError.Fail(EngineError.E_INVALIDARG);
            }
            return Path.Combine(strPath ?? "", strName + ".fbr");
        }

        private Project Track(Project pProject)
        {
            m_lstOpen.Add(pProject);
            return pProject;
        }

        /// <summary>Copies the saved project to the new folder and opens the copy.</summary>
        public void CloneProject(string path, string name, string newPath, string newName, out Project clone)
        {
            string strSource = FolderOf(path, name);
            string strTarget = FolderOf(newPath, newName);
            if (!Directory.Exists(strSource))
            {
                throw EngineError.Fail(EngineError.PATH_NOT_FOUND);
            }
            if (Directory.Exists(strTarget))
            {
                throw EngineError.Fail(EngineError.ALREADY_EXISTS);
            }
            CatalogServer.FileWork(delegate
            {
                Directory.CreateDirectory(strTarget);
                foreach (string strFile in Directory.GetFiles(strSource))
                {
                    File.Copy(strFile, Path.Combine(strTarget, Path.GetFileName(strFile)));
                }
            }, EngineError.SAVED);
            clone = Track(ProjectFile.Open(strTarget));
        }

        /// <summary>Closes the project without saving it; its nodes can no longer be reached.</summary>
        public void CloseProject(Project project)
        {
            if (project == null)
            {
                throw EngineError.Fail(EngineError.E_INVALIDARG);
            }
            project.Close();
            m_lstOpen.Remove(project);
        }

        public void CreateProject(string path, string name, ProjectInfoResources resources, ProjectInfoCommPar commPars, out Project project)
        {
            string strFolder = FolderOf(path, name);
            if (Directory.Exists(strFolder))
            {
                throw EngineError.Fail(EngineError.ALREADY_EXISTS);
            }
            Project pProject = new Project(strFolder, resources, commPars);
            ProjectFile.Save(pProject);
            project = Track(pProject);
        }

        public void DeleteProject(string path, string name)
        {
            string strFolder = FolderOf(path, name);
            if (!Directory.Exists(strFolder))
            {
                throw EngineError.Fail(EngineError.PATH_NOT_FOUND);
            }
            CatalogServer.FileWork(delegate
            {
                foreach (string strFile in Directory.GetFiles(strFolder))
                {
                    File.SetAttributes(strFile, FileAttributes.Normal);
                }
                Directory.Delete(strFolder, true);
            }, EngineError.ACCESS_DENIED);
        }

        /// <summary>Closes every project the server opened.</summary>
        public void Dispose()
        {
            foreach (Project pProject in m_lstOpen)
            {
                pProject.Close();
            }
            m_lstOpen.Clear();
        }

        public void OpenProject(string path, string name, out Project project)
        {
            project = Track(ProjectFile.Open(FolderOf(path, name)));
        }
    }
}
