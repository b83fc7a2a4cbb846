<%@ WebService Language="C#" Class="Shop.ShopService" %>
