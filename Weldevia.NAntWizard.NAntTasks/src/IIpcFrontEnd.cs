namespace Weldevia.NAntWizard.Ipc {
	/// <summary>
	/// Contract of the wizard's remoting endpoint. Both the wizard and the tasks load it from this
	/// assembly, so the remote call matches one type.
	/// </summary>
	public interface IIpcFrontEnd {
		void ExposeArtifact(string filePath, string alias);
	}
}
