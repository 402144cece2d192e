<%@ Page Language="C#" AutoEventWireup="true" Inherits="Password_Reset.expired" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>Password Reset</title></head>
<body>
    <h2>This link has expired</h2>
    <p>Password reset links are valid for 30 minutes. Please ask for a new one.</p>
</body>
</html>
