<%@ Page Language="C#" AutoEventWireup="true" Inherits="Password_Reset._default" %>
<!DOCTYPE html>
<html>
<head><title>Password Reset</title></head>
<body></body>
</html>
