namespace Weldevia.NAntWizard.Core.BuildProcess
{
    /// <summary>
    /// How a build ended. BuildStep shows the resource "ProgressLabel_" + the value's name.
    /// </summary>
    public enum BuildResult
    {
        Success,
        Failure,
        Canceled
    }
}
