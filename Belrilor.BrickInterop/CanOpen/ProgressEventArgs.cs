/*
 * Reports progress as a percentage. Because the value is a byte, it cannot be negative.
 */
using System;

namespace Belrilor.BrickInterop.CanOpen
{
    public class ProgressEventArgs : EventArgs
    {
        private byte mProgress;

        public ProgressEventArgs(byte progress)
        {
            // Values above 100 are rejected, so Progress always reads as 0 to 100.
            if(progress > 100)
            {
                throw new System.ArgumentOutOfRangeException("progress", Resources.ResourceManager.GetString("ArgumentOutOfRangeExceptionProgress")); 
            }
            mProgress = progress;
        }

        public byte Progress
        {
            get
            {
                return mProgress;
            }
        }
    }
}
