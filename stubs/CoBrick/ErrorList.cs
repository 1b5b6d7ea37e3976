// Stand-in for the native CoBrick CANopen engine, which cannot be had here. API surface only: the
// members that the plug-in calls; the behaviour is filled in by the stand-in proper.
using System;

namespace Belrilor.BrickInterop.CanOpen
{
    public class ErrorList
    {
        public void GetCount(out int count) { throw new NotImplementedException(); }
        public void Next(ref int remaining, ref int errorNumber, ref object context) { throw new NotImplementedException(); }
        public void Dispose() { throw new NotImplementedException(); }
    }
}
