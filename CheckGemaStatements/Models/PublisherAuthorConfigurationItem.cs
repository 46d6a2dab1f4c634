/*
 * A selectable named entry with a works count and its display text.
 */
namespace CheckGemaStatements.Models
{
    public class PublisherAuthorConfigurationItem
    {
        public bool IsSelected { get; set; }
        public string EntityName { get; set; }



        public int WorksCount { get; set; }
        public string WorksCountString
        {
            get
            {
                // Example: a WorksCount of 12 is shown as "12 Works".
                return WorksCount.ToString() + " Works";
            }
        }
    }
}
