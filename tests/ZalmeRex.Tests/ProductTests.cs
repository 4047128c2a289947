/*
 * Covers the products screen under More: the seeded list of three products, search by name, the
 * trade tariff page for a commodity code, delete, and adding with validation and editing. The last
 * test skips the UI and calls ProductsViewModel directly to check how the save request carries the
 * product id and reads a declared value typed with thousands and decimal separators.
 */
using System;
using System.IO;
using Xunit;
using ZalmeRex.Data;
using ZalmeRex.Model.Common.CommodityProduct;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Tests
{
    /// <summary>More, Products: the list with its filter, the trade tariff link, delete, add and edit</summary>
    public class ProductTests
    {
        /// <summary>
        /// Returns the session open on the products list; the caller owns it and disposes it with
        /// using.
        /// </summary>
        private static AppSession OpenProducts()
        {
            var app = new AppSession();
            app.LogIn();
            app.Do("tap startShippingtBtn", "tap moreTab", "tap Products");
            return app;
        }

        [Fact]
        public void ListFiltersOpensTheTariffOfACodeAndDeletesAProductForGood()
        {
            using var app = OpenProducts();
            Assert.Contains("productsRV RecyclerView (3 items)", app.Screen);
            // Each row shows the commodity code, country of origin and declared value, separated
            // by pipes.
            Assert.Contains("\"6117100000  |  Ireland  |  £18.00\"", app.Screen);

            // The filter applies on enter; wallet leaves a single product.
            app.Do("type serachET wallet", "enter serachET");
            Assert.Contains("productsRV RecyclerView (1 items)", app.Screen);
            // Swiping the row shows its tariff and delete actions; the tariff action opens the
            // government trade tariff page for that code.
            app.Do("swipe productsRV 0", "tap tradeTarrifActionViewContainer#0");
            Assert.Contains("documentWebView WebView url=https://www.trade-tariff.service.gov.uk/trade-tariff/commodities/4202310000", app.Screen);

            app.Do("back", "tap deleteViewContainer#0");
            Assert.DoesNotContain("Leather wallet", app.Screen);
            // Typing nothing and pressing enter clears the filter, and the full list is now down
            // to two.
            Assert.DoesNotContain("Leather wallet", app.Do("type serachET", "enter serachET"));
            Assert.Contains("productsRV RecyclerView (2 items)", app.Screen);
        }

        [Fact]
        public void AProductNeedsItsNameThenIsAddedFoundEditedAndDeleted()
        {
            using var app = OpenProducts();
            // A code, value and country without a name are refused.
            app.Do("tap addIconImgTV", "type comm_code_ET 9503007000", "type dec_val_ET 24.99", "select cnt_orgn_spin 1", "tap save_btn");
            Assert.Contains("\"Please enter the product's name.\"", app.Screen);

            app.Do("tap OK", "type prod_name_ET Wooden toy train", "type sku_code_ET TOY-TRN-01", "tap save_btn");
            Assert.Contains("\"9503007000  |  United States  |  £24.99\"", app.Screen);

            app.Do("type serachET toy", "enter serachET");
            Assert.Contains("productsRV RecyclerView (1 items)", app.Screen);
            app.Do("tap TOY-TRN-01");
            Assert.Contains("toolbarTitleTV TextView \"Edit product\"", app.Screen);
            // The edit form shows the value with a pound sign and a space.
            Assert.Contains("dec_val_ET EditText \"£ 24.99\"", app.Screen);
            app.Do("tap tt_icon_img_tv");
            Assert.Contains("url=https://www.trade-tariff.service.gov.uk/trade-tariff/commodities/9503007000", app.Screen);

            // Country index 5 gives Germany, and the edited value replaces the old one in the row.
            app.Do("back", "type dec_val_ET 19.50", "select cnt_orgn_spin 5", "tap save_btn");
            Assert.Contains("\"9503007000  |  Germany  |  £19.50\"", app.Screen);

            app.Do("type serachET toy", "enter serachET", "swipe productsRV 0", "tap deleteViewContainer#0");
            Assert.DoesNotContain("TOY-TRN-01", app.Do("type serachET", "enter serachET"));
            Assert.Contains("productsRV RecyclerView (3 items)", app.Screen);
        }

        [Fact]
        public void TheSaveRequestKeepsTheEditedProductAndReadsTheDeclaredValue()
        {
            Environment.SetEnvironmentVariable("ZALMEREX_DEVICE_DATA", Directory.CreateTempSubdirectory("zalmerex-device").FullName);
            var viewModel = new ProductsViewModel(new ZalmeRexDataImplementation());
            // Only the edited product and the declared value vary; the test checks the first
            // element of the returned request.
            CommodityProduct Save(CommodityProduct edited, string declaredValue) =>
                viewModel.CreateSaveProductRequest(edited, "Mug", "6912002300", "Ireland", "MUG", declaredValue, null, null, null, null, null, null)[0];

            // With no product the id is 0, and with product 802 it is kept; the value " 1.234,50"
            // reads as 1234.5 and " 1,250" as 1250.
            Assert.Equal((0, 1234.5m), (Save(null, " 1.234,50").id, Save(null, " 1.234,50").declared_value));
            Assert.Equal((802, 1250m), (Save(new CommodityProduct { id = 802 }, " 1,250").id, Save(null, " 1,250").declared_value));
            // The value " 8,5" reads as 8.5.
            Assert.Equal(8.5m, Save(null, " 8,5").declared_value);
            // An empty value gives 0.
            Assert.Equal(0m, Save(null, "").declared_value);

            // A blank country of origin gets the resource message; null means the input passes.
            Assert.Equal(ZalmeRexStringResource.ProductCountryOfOriginEmptyValidationMsg, viewModel.ValidateSaveProdctInputData(" "));
            Assert.Null(viewModel.ValidateSaveProdctInputData("Ireland"));
        }
    }
}
