namespace Intuit.Jalrato.Esd.Client.Common.Configuration
{
    /// <summary>
    /// How often, in days at most between server checks, the user is asked to check for updates.
    /// </summary>
    public enum AskUserToCheckFrequency
    {
        Frequently = 7
    }
}
