// Stand-in for the licence server (which refuses every key) and the billing service (prices from
// data/prices.json and a checkout page that never takes a payment, so the program stays unlicensed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ServiceHost
{
    public static partial class Endpoints
    {
        record Product(string Name, decimal Price);

        record PriceList(string Currency, Dictionary<string, Product> Products, Dictionary<string, decimal> Coupons);

        static partial void MapLicensing(WebApplication app, HostOptions options)
        {
            PriceList Prices() => JsonSerializer.Deserialize<PriceList>(
                File.ReadAllText(Path.Combine(options.DataFolder, "prices.json")), new JsonSerializerOptions(JsonSerializerDefaults.Web));

            // No key was ever issued, so none is valid.
            app.MapGet("license/check", (string key, string version) =>
                string.IsNullOrWhiteSpace(key) ? Results.BadRequest() : Results.Json(new { isValid = false }));

            // Gross price of each known product id; unknown ids are left out.
            app.MapGet("prices", (string[] products) =>
            {
                var known = Prices().Products;
                return Results.Json(products.Where(known.ContainsKey).Distinct().ToDictionary(id => id, id => known[id].Price));
            });

            app.MapGet("checkout/{productId}", (string productId, string coupon) =>
            {
                var prices = Prices();
                if (!prices.Products.TryGetValue(productId, out var product))
                    return Results.NotFound();
                var percent = coupon != null && prices.Coupons.TryGetValue(coupon, out var p) ? p : 0;
                var price = Math.Round(product.Price * (100 - percent) / 100, 2);
                var html = $"<html><body><h1>{WebUtility.HtmlEncode(product.Name)}</h1>" +
                           $"<p>{price:0.00} {prices.Currency}" + (percent > 0 ? $" ({percent}% off with {WebUtility.HtmlEncode(coupon)})" : "") + "</p>" +
                           "<p>This checkout takes no payment: the purchase stays unpaid and no licence key is issued.</p></body></html>";
                return Results.Content(html, "text/html");
            });
        }
    }
}
