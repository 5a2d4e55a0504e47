namespace Weldevia.NAntWizard.UI.QiosExtensions
{
    /// <summary>
    /// How a HeadedList checks its items on activation.
    /// </summary>
    public enum CheckBehavior
    {
        None,
        Exclusive,
        Nonexclusive
    }
}
