/*
 * Integration tests of the generated CustomerData against the shared SQL Server fixture. The
 * constructor rebuilds Customer and CustomerArchive from the Shop example's script and seeds three
 * rows with Ids 1 to 3, so every test starts from the same data whatever the order. The first
 * region checks reading, insert with identity, partial update, delete, update events and table
 * redirection. The second checks the rules beneath them: object state changes and a collection
 * applying insert, update and delete in one call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Shop;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Utils;
using Xunit;

namespace SyleTec.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so they never overlap on these shared
    /// tables.
    /// </summary>
    [Collection("SqlServer")]
    public class DataProviderTests
    {
        private readonly SqlServerFixture server;
        private readonly CustomerData data;

        public DataProviderTests(SqlServerFixture aServer)
        {
            server = aServer;
            string script = File.ReadAllText(Path.Combine(SqlServerFixture.RepositoryRoot, "examples", "Shop", "Customer.sql"));
            // Dropping both tables discards rows from earlier tests and restarts the identity
            // counter.
            DBHelper.ExecuteCmdNoResult("DROP TABLE IF EXISTS Customer; DROP TABLE IF EXISTS CustomerArchive", Connection());
            // The archive table comes from the same script with its bracketed table name replaced,
            // so it has the same columns.
            DBHelper.ExecuteCmdNoResult(script + "; " + script.Replace("[Customer]", "[CustomerArchive]"), Connection());
            // Inserted in this order, the rows get Ids 1, 2 and 3; the names are not in
            // alphabetical order, so reading order can be checked.
            DBHelper.ExecuteCmdNoResult("INSERT INTO Customer (Name, Born, Active) VALUES ('Cyd', NULL, 1); " +
                "INSERT INTO Customer (Name, Born, Active) VALUES ('Ann', '1980-05-06 00:00:00', 1); " +
                "INSERT INTO Customer (Name, Born, Active) VALUES ('Bob', NULL, 0)", Connection());
            // A fresh CustomerData for each test, created after the data exists.
            data = new CustomerData(server.ConnectionString);
        }

        private SqlConnection Connection()
        {
            // A new connection on each call; the helpers are never handed a shared one.
            return new SqlConnection(server.ConnectionString);
        }

        private DataTable Table(string aSql)
        {
            return DBHelper.ExecuteCmdDataSet(aSql, Connection()).Tables[0];
        }

        #region The jobs

        [Fact]
        public void ReadsCollectionWithAndWithoutScenarioParameters()
        {
            CustomerCollection all = data.GetCustomerCollection();
            // The collection comes back in name order, that is Ids 2, 3, 1, not in insert order.
            Assert.Equal(new[] { "Ann", "Bob", "Cyd" }, new[] { all[0].Name, all[1].Name, all[2].Name });
            Assert.Equal(ObjectState.None, all[0].State);
            // Row 2 is the only one with a Born value; the others are NULL.
            Assert.Equal(new DateTime(1980, 5, 6), all[0].Born);

            // The argument goes to the collection scenario; only the name of Id 1 contains "y", so
            // exactly one object is expected.
            CustomerCollection some = data.GetCustomerCollection("%y%");
            Assert.Single(some);
            Assert.Equal("Cyd", some[0].Name);
        }

        [Fact]
        public void ReadsOneObjectOrNull()
        {
            // Id 3 is the third seeded row, inserted with Active 0.
            Customer bob = data.GetCustomer(3);
            Assert.Equal("Bob", bob.Name);
            Assert.False(bob.Active);
            // An Id with no row gives null, not an exception.
            Assert.Null(data.GetCustomer(99));
        }

        [Fact]
        public void InsertsNewObjectAndGetsItsIdentityBack()
        {
            Customer customer = data.CreateNewCustomer();
            customer.Name = "Dee";
            customer.Active = true;
            Assert.Equal(ObjectState.Insert, customer.State);

            customer.ApplyUpdates();

            // The seeded rows hold Ids 1 to 3, so the first insert gets 4, and ApplyUpdates writes
            // it back into the object.
            Assert.Equal(4, customer.Id);
            Assert.Equal(ObjectState.None, customer.State);
            Assert.Equal("Dee", data.GetCustomer(4).Name);
        }

        [Fact]
        public void UpdateWritesOnlyChangedMembersOfTheKeyedRow()
        {
            Customer ann = data.GetCustomer(2);
            // The row is changed behind the object's back: the object still holds Active true.
            DBHelper.ExecuteCmdNoResult("UPDATE Customer SET Active = 0 WHERE Id = 2", Connection());
            ann.Name = "Anne";
            Assert.Equal(ObjectState.Edit, ann.State);

            ann.ApplyUpdates();

            DataTable rows = Table("SELECT Name, Active FROM Customer ORDER BY Id");
            Assert.Equal(new object[] { "Cyd", "Anne", "Bob" }, new[] { rows.Rows[0][0], rows.Rows[1][0], rows.Rows[2][0] });
            // Active stays 0, so the update wrote only the changed Name; writing the whole row
            // would have reset it to 1.
            Assert.Equal(false, rows.Rows[1][1]);
            // After the update the written value becomes the old value and the member no longer
            // counts as changed.
            Assert.Equal("Anne", ann.Info.Name.OldValue);
            Assert.False(((IMemberInfoInternal)ann.Info.Name).IsChanged);
            Assert.Equal(ObjectState.None, ann.State);
        }

        [Fact]
        public void DeletesAloneOrThroughTheCollection()
        {
            // A lone object's Delete goes to the database at once.
            data.GetCustomer(1).Delete();
            Assert.Null(data.GetCustomer(1));

            CustomerCollection all = data.GetCustomerCollection();
            Customer bob = all[1];
            bob.Delete();
            // Inside a collection, Delete only takes the object out of the list; its row stays
            // until the collection applies its updates.
            Assert.Single(all);
            Assert.NotNull(data.GetCustomer(3));

            all.ApplyUpdates();

            Assert.Null(data.GetCustomer(3));
            // Only the row with Id 2 is left.
            Assert.Equal(1, Table("SELECT * FROM Customer").Rows.Count);
        }

        [Fact]
        public void UpdateEventsFireAndTheTableCanBeRedirected()
        {
            var events = new List<string>();
            data.CustomerProvider.BeforeUpdateObject += (s, e) => events.Add("before " + e.UpdateAction);
            data.CustomerProvider.AfterUpdateObject += (s, e) => events.Add("after " + e.UpdateAction);
            data.CustomerProvider.BeforeUpdateCollection += (s, e) => events.Add("before collection");
            data.CustomerProvider.AfterUpdateCollection += (s, e) => events.Add("after collection");
            EventHandler<GetTableToUpdateEventArgs> archive = (s, e) => e.TableName = "CustomerArchive";
            // This handler sends the next insert to CustomerArchive instead of Customer.
            data.CustomerProvider.OnGetTableName += archive;

            Customer customer = data.CreateNewCustomer();
            customer.Name = "Eve";
            customer.Active = true;
            customer.ApplyUpdates();
            // Removed before the collection update, so that update goes to Customer again.
            data.CustomerProvider.OnGetTableName -= archive;
            CustomerCollection all = data.GetCustomerCollection();
            // all[0] is Id 2 (first by name); with Id 3 already inactive, two inactive rows are
            // expected.
            all[0].Active = false;
            all.ApplyUpdates();

            // An object update raises its own before and after events; a collection update wraps
            // its objects' events in its own pair.
            Assert.Equal(new[] { "before Insert", "after Insert", "before collection", "before Update", "after Update", "after collection" }, events);
            Assert.Equal("Eve", Table("SELECT Name FROM CustomerArchive").Rows[0][0]);
            Assert.Equal(2, Table("SELECT * FROM Customer WHERE Active = 0").Rows.Count);
        }

        #endregion

        #region The rules they rest on

        [Fact]
        public void ObjectStateFollowsInsertEditDeleteAndTracking()
        {
            Customer created = data.CreateNewCustomer();
            created.Name = "New";
            // A new object stays in Insert state even after an edit.
            Assert.Equal(ObjectState.Insert, created.State);

            Customer ann = data.GetCustomer(2);
            var changed = new List<string>();
            ann.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            ann.BeginUpdate();
            ann.Name = "Quiet";
            // Between BeginUpdate and EndUpdate a change neither moves the state nor raises
            // PropertyChanged, so only Active is recorded below.
            Assert.Equal(ObjectState.None, ann.State);
            ann.EndUpdate();
            ann.Active = false;
            Assert.Equal(ObjectState.Edit, ann.State);
            Assert.Equal(new[] { "Active" }, changed);

            CustomerCollection all = data.GetCustomerCollection();
            Customer first = all[0];
            first.Name = "Changed";
            first.Delete();
            // Delete takes priority over an earlier edit.
            Assert.Equal(ObjectState.Delete, first.State);
        }

        [Fact]
        public void CollectionAppliesInsertUpdateAndDeleteTogether()
        {
            CustomerCollection all = data.GetCustomerCollection();
            Customer added = data.CreateNewCustomer();
            added.Name = "Dee";
            added.Active = true;
            all.Add(added);
            Customer dropped = data.CreateNewCustomer();
            dropped.Name = "Never";
            all.Add(dropped);
            ((System.Collections.IList)all).Remove(dropped);
            // The removed new object never had a row, so it must not be queued for deletion;
            // all[0] is Id 2 and all[1] is Id 3.
            all[0].Name = "Anna";
            all[1].Delete();

            // DeletedList holds the objects whose rows are deleted when the collection applies its
            // updates.
            Assert.DoesNotContain(dropped, ((IMasterCollectionInternal)all).DeletedList.Cast<object>());
            all.ApplyUpdates();

            DataTable rows = Table("SELECT Name FROM Customer ORDER BY Name");
            Assert.Equal(new object[] { "Anna", "Cyd", "Dee" }, new[] { rows.Rows[0][0], rows.Rows[1][0], rows.Rows[2][0] });
            Assert.Equal(3, rows.Rows.Count);
            // The added object got identity 4, and Id 3 was deleted.
            Assert.Equal(4, added.Id);
            // Applying the updates empties the deletion queue.
            Assert.Empty(((IMasterCollectionInternal)all).DeletedList);
        }

        #endregion
    }
}
