public partial class Configurations_Configuration
{
    protected global::DevExpress.Web.ASPxComboBox cmbColor;
}
