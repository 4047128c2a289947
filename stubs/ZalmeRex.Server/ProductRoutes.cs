// The ZalmeRex server stand-in: the customer's product catalogue (list, add or change, delete). The country of origin is
// kept by name, as the app's country spinner gives it (Country.ToString() is the name). GET /Product/Countries is in ProfileRoutes.
using System.Text.RegularExpressions;
using ZalmeRex.Model.Common.CommodityProduct;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using static ZalmeRex.Server.Api;

namespace ZalmeRex.Server
{
    /// <summary>A product of the seed: the app's CommodityProduct and the customer it belongs to.</summary>
    public class Product : CommodityProduct
    {
        public int customer_id { get; set; }
    }

    public static class ProductRoutes
    {
        public static void Map(WebApplication app, Store store)
        {
            // GetProductListApiCall: the account's products by name.
            Api.Map(app, store, "GET", "/Product/GetProductList", c =>
                Ok(new ProductListResDTO { CommodityProducts = List(c), CustomerId = c.Account.Id }));

            // SaveProductsApiCall: body List<CommodityProduct>; id 0 adds a product, another id changes that product of the
            // account. All or nothing. Answers the account's whole list.
            Api.Map(app, store, "POST", "/Product/SaveProducts", async c =>
            {
                var posted = await c.Body<List<CommodityProduct>>();
                if (posted == null || posted.Count == 0)
                    return Fail<List<CommodityProduct>>(ResponseStatusEnum.ERROR, "No product was sent.");
                var checkedProducts = new List<(CommodityProduct posted, Product stored, string country)>();
                foreach (CommodityProduct p in posted)
                {
                    string problem = Problem(c, p, out Product stored, out string country);
                    if (problem != null)
                        return Fail<List<CommodityProduct>>(ResponseStatusEnum.ERROR, problem);
                    checkedProducts.Add((p, stored, country));
                }
                int added = 0;
                foreach (var (p, existing, country) in checkedProducts)
                {
                    Product stored = existing;
                    if (stored == null)
                    {
                        stored = new Product { id = c.Store.Data.Products.Select(x => x.id).DefaultIfEmpty(800).Max() + 1, customer_id = c.Account.Id };
                        c.Store.Data.Products.Add(stored);
                        added++;
                    }
                    stored.product_name = p.product_name.Trim();
                    stored.HTS_number = Clean(p.HTS_number);
                    stored.sku = Clean(p.sku);
                    stored.declared_value = Math.Round(p.declared_value, 2, MidpointRounding.AwayFromZero);
                    stored.description = Clean(p.description);
                    stored.made_of = Clean(p.made_of);
                    stored.used_for = Clean(p.used_for);
                    stored.part_number = Clean(p.part_number);
                    stored.model_number = Clean(p.model_number);
                    stored.serial_number = Clean(p.serial_number);
                    stored.country = country;
                }
                return Ok(List(c), added > 0 ? "The product has been added." : "The product has been saved.");
            });

            // DeleteProductsApiCall: body List<int> (product ids of the account). All or nothing. Answers the products left.
            Api.Map(app, store, "POST", "/Product/DeleteProducts", async c =>
            {
                var ids = await c.Body<List<int>>();
                if (ids == null || ids.Count == 0)
                    return Fail<List<CommodityProduct>>(ResponseStatusEnum.ERROR, "No product was chosen to delete.");
                List<Product> doomed = c.Store.Data.Products.Where(p => p.customer_id == c.Account.Id && ids.Contains(p.id)).ToList();
                int missing = ids.Distinct().Count() - doomed.Count;
                if (missing > 0)
                    return Fail<List<CommodityProduct>>(ResponseStatusEnum.NO_RECORD_FOUND, "Some of these products do not exist (any more).");
                c.Store.Data.Products.RemoveAll(doomed.Contains);
                return Ok(List(c), doomed.Count == 1 ? "The product has been deleted." : doomed.Count + " products have been deleted.");
            });
        }

        private static List<CommodityProduct> List(Call c) =>
            c.Store.Data.Products.Where(p => p.customer_id == c.Account.Id)
                .OrderBy(p => p.product_name, StringComparer.OrdinalIgnoreCase).ThenBy(p => p.id)
                .Select(p => new CommodityProduct
                {
                    id = p.id, product_name = p.product_name, HTS_number = p.HTS_number, sku = p.sku, declared_value = p.declared_value,
                    description = p.description, made_of = p.made_of, used_for = p.used_for, part_number = p.part_number,
                    model_number = p.model_number, serial_number = p.serial_number, country = p.country
                }).ToList();

        /// <summary>Why the product cannot be saved, or null: a name, a known country of origin (name or code), a commodity code of 6 to 10 digits, a value not below 0.</summary>
        private static string Problem(Call c, CommodityProduct p, out Product stored, out string country)
        {
            stored = null;
            country = null;
            if (p == null)
                return "A product is empty.";
            if (p.id != 0)
            {
                stored = c.Store.Data.Products.FirstOrDefault(x => x.id == p.id && x.customer_id == c.Account.Id);
                if (stored == null)
                    return "Product " + p.id + " does not exist (any more).";
            }
            if (string.IsNullOrWhiteSpace(p.product_name))
                return "Please enter the product's name.";
            string origin = p.country?.Trim() ?? "";
            SeedCountry known = c.Store.Data.Countries.FirstOrDefault(x => string.Equals(x.Name, origin, StringComparison.OrdinalIgnoreCase)) ?? c.Store.Country(origin);
            if (known == null)
                return origin.Length == 0 ? "Please choose the country of origin." : "Unknown country of origin '" + origin + "'.";
            country = known.Name;
            string code = Regex.Replace(p.HTS_number ?? "", @"[\s.]", "");
            if (code.Length > 0 && !Regex.IsMatch(code, @"^\d{6,10}$"))
                return "The commodity code must have 6 to 10 digits.";
            if (p.declared_value < 0)
                return "The declared value cannot be below 0.";
            return null;
        }

        private static string Clean(string value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();
    }
}
