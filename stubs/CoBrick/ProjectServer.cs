// Stand-in for the native CoBrick CANopen engine, which cannot be had here. API surface only: the
// members that the plug-in calls; the behaviour is filled in by the stand-in proper.
using System;

namespace Belrilor.BrickInterop.CanOpen
{
    public class ProjectServer
    {
        public ProjectServer() { }
        public void CloneProject(string path, string name, string newPath, string newName, out Project clone) { throw new NotImplementedException(); }
        public void CloseProject(Project project) { throw new NotImplementedException(); }
        public void CreateProject(string path, string name, ProjectInfoResources resources, ProjectInfoCommPar commPars, out Project project) { throw new NotImplementedException(); }
        public void DeleteProject(string path, string name) { throw new NotImplementedException(); }
        public void Dispose() { throw new NotImplementedException(); }
        public void OpenProject(string path, string name, out Project project) { throw new NotImplementedException(); }
    }
}
