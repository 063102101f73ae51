/*
 * Editor that re-measures on every text change, so layout can resize it to its text.
 */
using Xamarin.Forms;

namespace Torrilor
{
    public class ExpandableEditor : Editor
    {
        public ExpandableEditor()
        {
            this.TextChanged += (sender, e) => InvalidateMeasure();
        }
    }
}
