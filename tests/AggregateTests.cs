/*
 * Aggregate tests on the shop fixture, after a fourth item priced 1.5 is added so the prices are
 * 0.5, 1.5, 2.5 and 1.5; they cover STDDEV, RUNSUM, SUM beside AVG, DISTINCT aggregates beside
 * plain ones, and two long unnamed expression columns.
 */
using System;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>Queries with STDDEV, RUNSUM, aggregates beside each other and long unnamed columns.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void StandardDeviationAndRunningSumAreTaken()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "INSERT INTO Items VALUES (4, 'Fig', 1.5)");
				// The mean is 1.5 and the squared deviations are 1+0+1+0 = 2; dividing by n-1 = 3
				// gives 0.667, whose root is 0.8165, while dividing by n would give 0.7071.
				using (EDBCommand command = new EDBCommand("SELECT STDDEV(Price) FROM Items", shop))
					Assert.Equal(0.8165, Math.Round(Convert.ToDouble(command.ExecuteScalar()), 4));
				Assert.Equal("1,0.5;2,2;3,4.5;4,6;", Rows(shop, "SELECT ID, RUNSUM(Price) FROM Items GROUP BY ID ORDER BY ID"));
			}
		}

		[Fact]
		public void AverageBesideASumOfTheSameColumn()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "INSERT INTO Items VALUES (4, 'Fig', 1.5)");
				Assert.Equal("6,1.5;", Rows(shop, "SELECT SUM(Price), AVG(Price) FROM Items"));
			}
		}

		[Fact]
		public void DistinctAggregatesAreNotMatchedToPlainOnes()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "INSERT INTO Items VALUES (4, 'Fig', 1.5)");
				Assert.Equal("3,1.5;", Rows(shop, "SELECT COUNT(DISTINCT Price), AVG(Price) FROM Items"));
				// Group 1.5 has SUM 3 but SUM(DISTINCT) 1.5, so it passes only if the distinct sum
				// is kept apart from the plain one; group 2.5 fails the HAVING and is dropped.
				Assert.Equal("0.5,0.5;1.5,3;", Rows(shop, "SELECT Price, SUM(Price) FROM Items GROUP BY Price HAVING SUM(DISTINCT Price) < 2 ORDER BY Price"));
			}
		}

		[Fact]
		public void TwoLongUnnamedColumnsAreNamedWithinFortyCharacters()
		{
			using (EDBConnection shop = OpenShop())
				Assert.Contains("Appleaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa,Appleaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaab;", Rows(shop, "SELECT Name + 'aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa', Name + 'aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaab' FROM Items"));
		}
	}
}
