/// <summary>
/// The base class of the web application's pages.
/// </summary>
public class BasePage : System.Web.UI.Page
{
}
