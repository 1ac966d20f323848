/*
 * Checks startup wiring without the device. Each config class returns its settings through
 * HConfigManager, and SQLiteBase inserts, queries and deletes StockReportModel rows in a database
 * under the temporary HOME.
 */
using System;
using System.Collections.Generic;
using HatfMobile;
using HatfShared;
using TZMobile;
using TZShared;
using Xunit;

namespace TZ.Tests
{
    [Collection("app")]
    public class StartUpTests
    {
        [Fact]
        public void SettingsReachEveryConfigClass()
        {
            Assert.Equal(30, HConfigManager.Get<HatfSharedConfig>().HttpRequestTimeout);
            Assert.Equal("http://127.0.0.1:5080/", HConfigManager.Get<HatfMobileConfig>().BaseUrl);
            Assert.Equal("guest-access-token", HConfigManager.Get<AuthConfig>().GuestDefaultAccessToken);
            var config = HConfigManager.Get<TZMConfig>();
            Assert.Equal("KHI01", config.BranchId);
            Assert.Equal("City Bank", config.CompanyDetails.BankAccounts[0].Bank);
        }

        [Fact]
        public void StockReportTableWorksThroughSQLiteBase()
        {
            var db = SQLiteBase.Instance;
            // Clears rows left by earlier tests, such as a stock report fetch, so the counts start
            // at zero.
            db.DeleteAll<StockReportModel>();
            Assert.True(db.InsertAll(new List<StockReportModel>
            {
                new StockReportModel { ProductName = "Panadol", CompanyName = "GSK", GroupName = "Tablets", RetailPrice = 25.5m, StockStatus = 3 },
                new StockReportModel { ProductName = "Brufen", CompanyName = "Abbott", GroupName = "Syrups", RetailPrice = 90m, StockStatus = 0 }
            }));
            Assert.True(db.Insert(new StockReportModel { ProductName = "Disprin", CompanyName = "Reckitt", GroupName = "Tablets" }));

            Assert.Equal(3, db.GetAll<StockReportModel>().Count);
            var tablets = db.Query<StockReportModel>("select * from StockReportModel where GroupName = 'Tablets' order by ProductName");
            // The SQL ordering puts Disprin before Panadol, and the decimal price survives the
            // round trip.
            Assert.Equal(new[] { "Disprin", "Panadol" }, tablets.ConvertAll(m => m.ProductName));
            Assert.Equal(25.5m, tablets[1].RetailPrice);
            // Execute returns the affected row count. Brufen has StockStatus 0 and Disprin has it
            // unset, so two rows are deleted.
            Assert.Equal(2, db.Execute("delete from StockReportModel where StockStatus = 0"));
            // DeleteAll returns the count it removed, which is the one row left.
            Assert.Equal(1, db.DeleteAll<StockReportModel>());
            Assert.StartsWith(Environment.GetEnvironmentVariable("HOME"), db.DB_PATH);
        }
    }
}
