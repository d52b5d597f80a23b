<%@ Application Inherits="myEADProject.MvcApplication" Language="C#" %>
