/*
 * Command-line tool for customers that works through ICustomerData. With "--remote URL" it uses
 * RemoteCustomerData and passes on the remaining arguments; otherwise it makes sure the Customer
 * table exists and uses CustomerData. Run dispatches on the command word, and WithCustomer looks
 * up the customers that are chosen by Id. The exit code is 0 on success, 1 when the Id is not
 * found and 2 on a usage error. The data object is disposed when the command returns.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Shop;
using SyleTec.Runtime.Utils;

namespace ShopApp
{
    /// <summary>
    /// Lists, adds, renames, shows and deletes the shop's customers through CustomerData, or through the shop's
    /// web service with RemoteCustomerData.
    /// </summary>
    public static class Program
    {
        private const string Usage = "usage: ShopApp [--remote URL] list | add NAME | rename ID NAME | show ID | delete ID";

        public static int Main(string[] aArgs)
        {
            // A command is always needed; "--remote URL" with no command (two arguments) also
            // fails here.
            if (aArgs.Length == 0 || (aArgs[0] == "--remote" && aArgs.Length < 3))
            {
                Console.WriteLine(Usage);
                return 2;
            }

            if (aArgs[0] == "--remote")
            {
                // Skip(2) drops "--remote" and the URL, so Run finds the command at index 0; the
                // check above guarantees at least one argument is left.
                using (ICustomerData remote = new RemoteCustomerData(aArgs[1]))
                    return Run(remote, aArgs.Skip(2).ToArray());
            }

            // Only the local mode checks the table; the remote mode leaves that to the service.
            CreateCustomerTable(ConfigurationManager.ConnectionStrings["Shop"].ConnectionString);
            using (ICustomerData data = new CustomerData())
                return Run(data, aArgs);
        }

        #region Commands

        private static int Run(ICustomerData aData, string[] aArgs)
        {
            // Main guarantees that index 0 exists; each case checks its own argument count and
            // falls to default when an argument is missing.
            switch (aArgs[0])
            {
                case "list":
                    foreach (Customer customer in aData.GetCustomerCollection())
                        Print(customer);
                    return 0;

                case "add":
                    if (aArgs.Length < 2)
                        goto default;
                    // The new object has no row until ApplyUpdates runs, so its Id is printed only
                    // after that call.
                    Customer added = aData.CreateNewCustomer();
                    added.Name = aArgs[1];
                    added.Active = true;
                    added.ApplyUpdates();
                    Console.WriteLine("Added customer {0}", added.Id);
                    return 0;

                case "rename":
                    if (aArgs.Length < 3)
                        goto default;
                    // The delegate captures aArgs[2] and runs only when the customer exists.
                    return WithCustomer(aData, aArgs[1], delegate(Customer aCustomer)
                    {
                        aCustomer.Name = aArgs[2];
                        aCustomer.ApplyUpdates();
                        Console.WriteLine("Renamed customer {0}", aCustomer.Id);
                    });

                case "show":
                    if (aArgs.Length < 2)
                        goto default;
                    // Print already matches Action<Customer>, so it is passed directly.
                    return WithCustomer(aData, aArgs[1], Print);

                case "delete":
                    if (aArgs.Length < 2)
                        goto default;
                    return WithCustomer(aData, aArgs[1], delegate(Customer aCustomer)
                    {
                        // A lone object's Delete writes to the database at once, as
                        // DataProviderTests shows.
                        aCustomer.Delete();
                        Console.WriteLine("Deleted customer {0}", aCustomer.Id);
                    });

                default:
                    Console.WriteLine(Usage);
                    return 2;
            }
        }

        private static int WithCustomer(ICustomerData aData, string aId, Action<Customer> aAction)
        {
            // int.Parse throws FormatException on an Id that is not a number; nothing catches it,
            // so it leaves Main.
            Customer customer = aData.GetCustomer(int.Parse(aId));
            if (customer == null)
            {
                Console.WriteLine("Customer {0} not found", aId);
                return 1;
            }
            aAction(customer);
            return 0;
        }

        private static void Print(Customer aCustomer)
        {
            // Id right-aligned in 4 characters, then the name left-aligned in 30; for example, Id
            // 7 prints as three spaces and "7".
            Console.WriteLine("{0,4}  {1,-30} {2}", aCustomer.Id, aCustomer.Name, aCustomer.Active ? "active" : "inactive");
        }

        #endregion

        /// <summary>
        /// Creates the Customer table from the example's script when the database has none.
        /// </summary>
        private static void CreateCustomerTable(string aConnectionString)
        {
            try
            {
                // Probes the table; any SqlException, not only a missing table, leads to running
                // the script.
                DBHelper.ExecuteCmdDataSet("SELECT TOP 1 * FROM [Customer]", new SqlConnection(aConnectionString));
            }
            catch (SqlException)
            {
                // The script is read from the application's base directory; if the file is
                // missing, File.ReadAllText throws.
                string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Customer.sql");
                DBHelper.ExecuteCmdNoResult(File.ReadAllText(script), new SqlConnection(aConnectionString));
            }
        }
    }
}
