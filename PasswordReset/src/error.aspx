<%@ Page Language="C#" AutoEventWireup="true" Inherits="Password_Reset.error" %>
<!DOCTYPE html>
<html>
<head><title>Password Reset</title></head>
<body>
    <h2>The password could not be reset</h2>
    <p>This link is not valid for the account, or the account could not be changed.</p>
</body>
</html>
