/*
 * One row of the category list: a localized label and its count as text.
 */
using VelsaBex.Models;
using Framework.Utilities;

namespace VelsaBex.Models
{
    public class AppCategoryList
    {
        public string Label { get; set; }
        public string Count { get; set; }
    }
}
