using System;
using System.Data.Common;
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		/// <summary>Two sessions of one process: B waits on the locks of A's transaction, for its
		/// update and for a transaction of its own, until A ends it.</summary>
		[Fact]
		public void SessionWaitsForTheLocksOfAnotherSessionsTransaction()
		{
			Task work = Task.Run(() =>
			{
				using (EDBConnection a = OpenShop())
				using (EDBConnection b = new EDBConnection(Config() + ";DATABASE=Shop"))
				{
					b.Open();
					DbTransaction transaction = a.BeginTransaction();
					Execute(a, "UPDATE Items SET Name = 'A' WHERE ID = 1");
					Task update = Task.Run(() => Execute(b, "UPDATE Items SET Name = 'B' WHERE ID = 1"));
					Assert.False(update.Wait(TimeSpan.FromSeconds(3)));
					transaction.Rollback();
					Assert.True(update.Wait(TimeSpan.FromSeconds(60)));
					Assert.Equal("B;", Rows(a, "SELECT Name FROM Items WHERE ID = 1"));

					transaction = a.BeginTransaction();
					Task<DbTransaction> other = Task.Run(() => b.BeginTransaction());
					Assert.False(other.Wait(TimeSpan.FromSeconds(3)));
					transaction.Commit();
					Assert.True(other.Wait(TimeSpan.FromSeconds(60)));
					other.Result.Rollback();
				}
			});
			Assert.True(work.Wait(TimeSpan.FromSeconds(180)));
		}
	}
}
