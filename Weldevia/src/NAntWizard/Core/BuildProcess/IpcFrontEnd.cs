/*
 * Receives artifact notifications through the IIpcFrontEnd interface and passes them as raw event
 * data to the delegate held in Communicator.artifactExposedDelegate. Deriving from
 * MarshalByRefObject lets remoting callers reach this instance by reference.
 */
using System;
using System.Runtime.Remoting;

namespace Weldevia.NAntWizard.Core.BuildProcess
{
    internal class IpcFrontEnd : MarshalByRefObject, Ipc.IIpcFrontEnd
    {                
        #region IIpcFrontEnd Members

        public void ExposeArtifact(string filePath, string alias)
        {
            // With no delegate set, the notification is dropped.
            if (Communicator.artifactExposedDelegate != null)
            {
                Communicator.artifactExposedDelegate(this,
                    new ArtifactExposedRawEventArgs(filePath, alias));
            }
        }

        #endregion    
    }
}
