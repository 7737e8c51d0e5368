<%@ Page Language="C#" AutoEventWireup="true" Inherits="Configurations_Configuration" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web" TagPrefix="dx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Configuration</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="cmbColor">Colour</label>
        <dx:ASPxComboBox ID="cmbColor" runat="server" />
    </form>
</body>
</html>
