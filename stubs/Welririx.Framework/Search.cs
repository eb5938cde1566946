// Stands in for the Welririx framework (Welririx.Search), which can't be had: a search applet
// shows its criteria control in the search page and searches the collection of its component.
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
    public abstract class SearchApplet : VisualApplet
    {
        internal string CriteriaUrl { get; private set; }

        public Result InitView(bool p_bShowCriteria, string p_strControlUrl)
        {
            CriteriaUrl = p_strControlUrl;
            return OpenModalWindow(PagePath + "/Search.aspx", 800, 600, "Search");
        }

        public virtual Result PerformSearch() => PerformSearch(new DBOperativeCollection(), false);

        // Loads the collection of the applet's first component (CompList ID + "Collection") with the operatives
        // and, unless p_bOperativesOnly, the criteria of the boxes bound to that component.
        public Result PerformSearch(DBOperativeCollection p_objOperatives, bool p_bOperativesOnly)
        {
            string l_strID = CompList.FirstID;
            if (!p_bOperativesOnly)
            {
                foreach (EditBox l_objBox in PageControls<EditBox>().Where(b => b.Bind != null && b.Bind.StartsWith(l_strID + ".")))
                {
                    string l_strValue = Converter.CastToString(GetControlValue(l_objBox.ClientID)).Trim();
                    if (l_strValue.Length > 0)
                    {
                        p_objOperatives.Add(new IDOperativeByCommonID(NullDefault.StringDefault, l_objBox.Bind, ComparisonOperator.Containing, l_strValue).CheckWildCard());
                    }
                }
            }
            BusinessCollection l_objCollection = NewComponent(CompList.GetByID(l_strID).GetType().FullName + "Collection", CurrentUser) as BusinessCollection;
            l_objCollection.MaxCollectionRecords = ServerApplication.SysConfig.MaximumUnPagedLookups;
            Result l_enmResult = l_objCollection.Load(p_objOperatives);
            CompList.Add(l_objCollection, l_strID + "Collection");
            PerformToWindow = true;
            return l_enmResult;
        }

        protected Result SetViewTabTitle(string p_strTitle)
        {
            WindowTitle = p_strTitle;
            return Result.Success;
        }
    }//SearchApplet
}
