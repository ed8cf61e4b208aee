<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASKeyGenerator" %>
