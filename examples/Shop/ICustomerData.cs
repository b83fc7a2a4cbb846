using System;

namespace Shop
{
    /// <summary>
    /// The shop's customers, read and written by CustomerData itself or through the shop's web service.
    /// </summary>
    public interface ICustomerData : IDisposable
    {
        Customer CreateNewCustomer();
        CustomerCollection GetCustomerCollection();
        Customer GetCustomer(Int32 Id);
    }
}
