/*
 * Plain pair of profile strings; it carries no JSON attributes, unlike the other model classes
 * here.
 */
namespace JSONSerializer.Model
{
    public class UserProfile
    {
        public string SeedData { get; set; }
        public string Profile { get; set; }
    }
}
