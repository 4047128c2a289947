// Stand-in for GiphyDotNet's Giphy client: GifSearch runs over the small local catalogue (catalogue.json) instead of api.giphy.com.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GiphyDotNet.Model.GiphyImage;
using GiphyDotNet.Model.Parameters;
using GiphyDotNet.Model.Results;

namespace GiphyDotNet.Manager
{
    public class Giphy
    {
        private const int DefaultLimit = 25;

        private static readonly Lazy<List<CatalogueEntry>> Catalogue = new Lazy<List<CatalogueEntry>>(LoadCatalogue);

        /// <summary>The catalogue needs no API key; the one given is ignored.</summary>
        public Giphy(string authKey)
        {
        }

        /// <summary>
        /// An entry matches when a word of the query is a word of its title or tags (ignoring case);
        /// entries matching more of the query's words come first, then catalogue order.
        /// Offset entries are skipped and at most Limit returned (25 when Limit is not positive).
        /// </summary>
        public Task<GiphySearchResult> GifSearch(SearchParameter searchParameter)
        {
            if (searchParameter == null)
                throw new ArgumentNullException(nameof(searchParameter));
            if (string.IsNullOrEmpty(searchParameter.Query))
                throw new FormatException("Must set query in order to search.");

            var queryWords = Words(searchParameter.Query).Distinct().ToList();
            var limit = searchParameter.Limit > 0 ? searchParameter.Limit : DefaultLimit;
            var offset = Math.Max(0, searchParameter.Offset);

            var data = Catalogue.Value
                .Select((entry, index) => new { entry, index, score = queryWords.Count(entry.Words.Contains) })
                .Where(x => x.score > 0)
                .OrderByDescending(x => x.score)
                .ThenBy(x => x.index)
                .Skip(offset)
                .Take(limit)
                .Select(x => new Data { Images = new Images { Original = new Original { Url = x.entry.Url } } })
                .ToArray();

            // Completes before returning and needs no network, unlike GiphyDotNet's call, which
            // awaits a request to the Giphy API.
            return Task.FromResult(new GiphySearchResult { Data = data });
        }

        private static IEnumerable<string> Words(string text)
        {
            return Regex.Split(text ?? "", @"[^\p{L}\p{Nd}]+")
                .Where(w => w.Length > 0)
                .Select(w => w.ToLower(CultureInfo.InvariantCulture));
        }

        private static List<CatalogueEntry> LoadCatalogue()
        {
            using (var stream = typeof(Giphy).Assembly.GetManifestResourceStream("GiphyDotNet.catalogue.json"))
            using (var reader = new StreamReader(stream))
            {
                var entries = JsonSerializer.Deserialize<List<CatalogueEntry>>(reader.ReadToEnd(),
                    new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                foreach (var entry in entries)
                {
                    entry.Words = new HashSet<string>(Words(entry.Title).Concat((entry.Tags ?? new string[0]).SelectMany(Words)));
                }
                return entries;
            }
        }

        private sealed class CatalogueEntry
        {
            public string Id { get; set; }
            public string Title { get; set; }
            public string[] Tags { get; set; }
            public string Url { get; set; }
            public HashSet<string> Words { get; set; }
        }
    }
}
