// Stand-ins for Telerik's RadDatePicker, RadTextBox and RadNumericTextBox (Telerik.Web.UI).
// Written from 003_LanreVik's calls: a date input whose SelectedDate comes back on postback, and
// two plain text boxes.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>Renders &lt;input type="date"&gt; (yyyy-MM-dd).</summary>
    public class RadDatePicker : WebControl, IPostBackDataHandler
    {
        public DateTime? SelectedDate
        {
            get { return (DateTime?)ViewState["SelectedDate"]; }
            set { ViewState["SelectedDate"] = value; }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Input; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null)
            {
                Page.RegisterRequiresPostBack(this);
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "date");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            DateTime? date = SelectedDate;
            writer.AddAttribute(HtmlTextWriterAttribute.Value,
                date.HasValue ? date.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : string.Empty);
            base.AddAttributesToRender(writer);
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null)
            {
                return false;
            }
            posted = posted.Trim();
            DateTime date;
            if (posted.Length == 0)
            {
                SelectedDate = null;
            }
            else if (DateTime.TryParseExact(posted, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                     || DateTime.TryParse(posted, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                SelectedDate = date.Date;
            }
            return false;
        }

        /// <summary>
        /// No change event is raised here, and LoadPostData always reports no change. Telerik's
        /// RadDatePicker raises SelectedDateChanged when the posted date differs.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }
    }

    public class RadTextBox : TextBox
    {
    }

    /// <summary>
    /// This is a plain text box with no numeric filtering and no Value property. Telerik's
    /// RadNumericTextBox exposes its number as a nullable double Value.
    /// </summary>
    public class RadNumericTextBox : TextBox
    {
    }
}
