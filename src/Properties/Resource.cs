namespace TorbeNor.Properties
{
    /// <summary>
    /// Markup for the error list page. Rows are merged by reparsing them as XML, so each row
    /// stays well-formed.
    /// </summary>
    public static class Resource
    {
        public const string error_item = "<tr onmouseup=\"window.external.ErrorTableRowClick('contrl_id')\"><td>error_type</td><td id=\"error_id\">error_word</td><td>suggestion</td></tr>";
        public const string error_table = "<table id=\"error_talbe\" style=\"width:100%\">";
    }
}
