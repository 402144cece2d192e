namespace Password_Reset
{
    public partial class expired
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    }
}
