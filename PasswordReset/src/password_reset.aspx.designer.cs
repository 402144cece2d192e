namespace Password_Reset
{
    public partial class password_reset
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    }
}
