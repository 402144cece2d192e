<%@ Page Language="C#" AutoEventWireup="true" Inherits="Password_Reset.reset" %>
<!DOCTYPE html>
<html>
<head><title>Password Reset</title></head>
<body>
    <h2>Reset your password</h2>
    <form id="form1" runat="server" action="password_reset.aspx">
        <p><asp:Label ID="Label3" runat="server" Text="User name:" /><br />
           <asp:TextBox ID="userNameTextBox" runat="server" /></p>
        <p><asp:Label ID="Label1" runat="server" Text="New password:" /><br />
           <asp:TextBox ID="passwordTextbox" runat="server" TextMode="Password" /></p>
        <p><asp:Label ID="Label2" runat="server" Text="Confirm new password:" /><br />
           <asp:TextBox ID="confirmPasswordTextbox" runat="server" TextMode="Password" /></p>
        <input type="submit" value="Reset Password" />
    </form>
</body>
</html>
