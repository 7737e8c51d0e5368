/*
 * Fills the color combo box, on the first request only, with every KnownColor name that doesn't
 * match a SystemColors property name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Web;


public partial class Configurations_Configuration : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            cmbColor.DataSource = finalColorList();
            cmbColor.DataBind();
        }
    }

    private List<string> finalColorList()
    {
        string[] namedColors = Enum.GetNames(typeof(KnownColor));

        // Sized to the property count so the loop fills every slot.
        string[] systemColors = new string[typeof(SystemColors).GetProperties().Length];
        int i = 0;
        foreach (var systemColor in typeof(SystemColors).GetProperties())
        {
            systemColors[i++] = systemColor.Name;
        }

        var result = new List<string>();
        foreach (string colorName in namedColors)
        {
            // IndexOf returns -1 when absent, so "Red" is kept while "Control", a SystemColors
            // property, is dropped.
            if (Array.IndexOf(systemColors, colorName) < 0)
            {
                result.Add(colorName);
            }
        }
        return result;
    }
}
