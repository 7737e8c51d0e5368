// Stand-in for DevExpress's ASPxComboBox, which is not served: the one DevExpress control that the
// Configuration page uses, as ASP.NET's own drop-down list (data binding, items, selection).
namespace DevExpress.Web
{
    public class ASPxComboBox : System.Web.UI.WebControls.DropDownList
    {
    }
}
