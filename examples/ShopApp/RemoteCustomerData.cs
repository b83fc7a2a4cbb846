/*
 * Implements ICustomerData over the shop's web service. Each access method calls a ClientProvider
 * with the same scenario Guids CustomerData uses. InitializeComponent binds that provider to a
 * RemoteConnection and names CustomerData's customerProvider in assembly Shop as the provider to
 * run them. The connection starts at a fixed local URL with a TimeOut of 8000.
 */
using System;
using System.ComponentModel;
using Shop;

namespace ShopApp
{
    /// <summary>
    /// The shop's customers through the shop's web service: a ClientProvider bound to CustomerData's DataProvider.
    /// </summary>
    public class RemoteCustomerData : Component, Shop.ICustomerData
    {
        #region SyleTec auto generated code. Do not modify!

        [SyleTec.Runtime.Classes.ProviderAttribute("d23e6494-f663-4c83-b460-8db6d4d0b6e1")]
        public Shop.Customer CreateNewCustomer()
        {
            // Unlike CustomerData, whose DataProvider call takes no argument, this call is given
            // the Customer type to create.
            return customerClient.CreateNewObject(typeof(Shop.Customer)) as Shop.Customer;
        }

        [SyleTec.Runtime.Classes.ProviderAttribute("d23e6494-f663-4c83-b460-8db6d4d0b6e1")]
        public Shop.CustomerCollection GetCustomerCollection()
        {
            return customerClient.GetCollection(new object[] {  }, "486e0754-18a7-48cb-b460-85fd2c99e9b0") as Shop.CustomerCollection;
        }

        [SyleTec.Runtime.Classes.ProviderAttribute("d23e6494-f663-4c83-b460-8db6d4d0b6e1")]
        public Shop.Customer GetCustomer(Int32 Id)
        {
            return customerClient.GetObject(new object[] { Id }, "0d1eaec9-e77d-40d1-9ec1-2e0f79bbaa11") as Shop.Customer;
        }

        [SyleTec.Runtime.Classes.ProviderAttribute("d23e6494-f663-4c83-b460-8db6d4d0b6e1")]
        public Shop.CustomerCollection GetCustomerCollection(String Name)
        {
            return customerClient.GetCollection(new object[] { Name }, "3b1b2c94-38f9-45c7-a070-326ee633625d") as Shop.CustomerCollection;
        }

        #endregion

        private SyleTec.RemoteConnection shopService;
        private SyleTec.ClientProvider customerClient;

        public RemoteCustomerData()
        {
            InitializeComponent();
        }

        public RemoteCustomerData(string aUrl) : this()
        {
            // this() has already set the fixed URL, so the given one replaces it.
            shopService.Url = aUrl;
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.shopService = new SyleTec.RemoteConnection();
            this.customerClient = new SyleTec.ClientProvider();
            // 
            // shopService
            // 
            this.shopService.TimeOut = 8000;
            this.shopService.Url = "http://127.0.0.1:8080/ShopService.asmx";
            // 
            // customerClient
            // 
            this.customerClient.Connection = this.shopService;
            this.customerClient.Id = new System.Guid("d23e6494-f663-4c83-b460-8db6d4d0b6e1");
            this.customerClient.Provider.AssemblyFullName = "Shop, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
            this.customerClient.Provider.AssemblyName = "Shop";
            this.customerClient.Provider.ClassFullName = "Shop.CustomerData";
            this.customerClient.Provider.ClassName = "CustomerData";
            this.customerClient.Provider.ProviderName = "customerProvider";
        }

        #endregion
    }
}
