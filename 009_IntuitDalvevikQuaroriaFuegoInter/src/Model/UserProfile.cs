namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    /// <summary>
    /// Contains all the data required for a to use a specific 
    /// profile to initialize fuego for using the start flow services interface.  
    /// SeedData is the data json (i.e. {"concern":"edu_educations", \"employeeType\": \"partner\"}
    /// Profile is the name of the profile associated with the user (i.e. education_partner
    /// </summary>
    public class UserProfile
    {
        /// <summary>
        /// Raw JSON seed for the flow data model, kept as a string and parsed later.
        /// </summary>
        public string SeedData { get; set; }
        /// <summary>
        /// Profile name that pairs with SeedData when starting a flow.
        /// </summary>
        public string Profile { get; set; }
    }
}
