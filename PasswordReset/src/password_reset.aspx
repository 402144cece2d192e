<%@ Page Language="C#" AutoEventWireup="true" Inherits="Password_Reset.password_reset" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>Password Reset</title></head>
<body>
    <h2>Password Reset</h2>
    <p><%: result %></p>
</body>
</html>
