// Stand-in for the maker's content server and API, which can't be had: serves on 127.0.0.1 the catalogue of content/
// (asset lists, design packs, trending list and the files they point to) and answers the API calls of IServerApi.
// It is a licence server too: it grants no licence and refuses every coupon code.
//   dotnet run --project stubs/Server [--urls http://127.0.0.1:PORT] [--content DIR]
// Without --urls (or ASPNETCORE_URLS) it listens on PHOTOTASTIC_SERVER_URI, the app's setting, else on DefaultUrl.
// A test starts it in-process: using (var server = ContentServer.Start("http://127.0.0.1:0")) { ... server.Url ... }
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Galdaria.Common.Portable.InAppStore.Licences;
using Galdaria.Common.Portable.Models;
using Galdaria.Common.Portable.Models.Base;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Phototastic.Server
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			using (var server = ContentServer.Start(args))
			{
				Console.WriteLine("Content server listening on " + server.Url);
				server.WaitForShutdown();
			}
		}
	}

	public sealed class ContentServer : IDisposable
	{
		public const string DefaultUrl = "http://127.0.0.1:5080";
		public const string UrlSetting = "PHOTOTASTIC_SERVER_URI";

		private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { Converters = { new StringEnumConverter() } };
		private static readonly FileExtensionContentTypeProvider ContentTypes = new FileExtensionContentTypeProvider();

		private readonly WebApplication _app;
		private readonly Catalogue _catalogue;
		private readonly ConcurrentDictionary<int, int> _views = new ConcurrentDictionary<int, int>();

		/// <summary>The address it listens on (with the port it got when started on port 0).</summary>
		public string Url => _app.Urls.First();

		/// <summary>The views counted per design id (PUT /api/Trends/UpdateViewCount).</summary>
		public IReadOnlyDictionary<int, int> ViewCounts => _views;

		/// <summary>Starts the server on a loopback address; port 0 takes a free port. contentFolder defaults to the content/ beside the assembly.</summary>
		public static ContentServer Start(string url, string contentFolder = null)
		{
			var args = new List<string> { "--urls", url };
			if (contentFolder != null)
				args.AddRange(new[] { "--content", contentFolder });
			return Start(args.ToArray());
		}

		public static ContentServer Start(string[] args)
		{
			var builder = WebApplication.CreateBuilder(args);
			builder.Logging.SetMinimumLevel(LogLevel.Warning);
			var url = builder.Configuration["urls"] ?? Environment.GetEnvironmentVariable(UrlSetting) ?? DefaultUrl;
			if (!IsLoopback(url))
				throw new ArgumentException("The content server listens on the loopback address only: " + url);
			builder.WebHost.UseUrls(url);
			var contentFolder = builder.Configuration["content"] ?? Path.Combine(AppContext.BaseDirectory, "content");

			var server = new ContentServer(builder.Build(), new Catalogue(contentFolder));
			server._app.Start();
			return server;
		}

		private ContentServer(WebApplication app, Catalogue catalogue)
		{
			_app = app;
			_catalogue = catalogue;

			// the CDN: lists and files
			app.MapGet("/assets.json", () => Json(_catalogue.Assets));
			app.MapGet("/packs.json", () => Json(_catalogue.Packs));
			app.MapGet("/{regionId}TrendingList.json", (string regionId) =>
				Catalogue.IsKnownRegion(regionId) ? Json(GetTrending()) : Results.NotFound());
			app.MapGet("/{**path}", (string path) => GetFile(path));

			// the API (IServerApi)
			app.MapGet("/api/GetProductLicenses", (string userId) =>
				Json(new ListResponseDtoBase<ProductLicenseDto> { StatusCode = 200 }));
			app.MapPost("/api/Users/{userId}/CouponCode", (string userId) => Json(false));
			app.MapGet("/api/GetDesignTags", () =>
				Json(new ListResponseDtoBase<DesignTagDto> { Data = _catalogue.Packs, TotalRows = _catalogue.Packs.Count, StatusCode = 200 }));
			app.MapGet("/api/Trends/GetTrend", (string regionId) => Catalogue.IsKnownRegion(regionId)
				? Json(new BaseResponseDto<DesignsListDto> { Data = GetTrending(), StatusCode = 200 })
				: Error(404, "Unknown region " + regionId));
			app.MapPut("/api/Trends/UpdateViewCount", (int designId, string countryCode) =>
			{
				if (!_catalogue.DesignIds.Contains(designId))
					return Error(404, "Unknown design " + designId);
				_views.AddOrUpdate(designId, 1, (id, count) => count + 1);
				return Json(new ResponseDtoBase { StatusCode = 200 });
			});
		}

		public void WaitForShutdown()
		{
			_app.WaitForShutdown();
		}

		public void Dispose()
		{
			_app.StopAsync().GetAwaiter().GetResult();
			((IDisposable)_app).Dispose();
		}

		/// <summary>The trending list with the most viewed designs first (in list order where the views are equal).</summary>
		private DesignsListDto GetTrending()
		{
			return new DesignsListDto
			{
				TrendsList = _catalogue.Trending.TrendsList.OrderByDescending(d => _views.TryGetValue(d.DesignId, out var views) ? views : 0).ToList(),
				NewDesignList = _catalogue.Trending.NewDesignList
			};
		}

		private IResult GetFile(string path)
		{
			if (path.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
				return Results.NotFound();
			ContentTypes.TryGetContentType(path, out var contentType);
			contentType = contentType ?? "application/octet-stream";
			if (_catalogue.Files.TryGetValue(path, out var bytes))
				return Results.Bytes(bytes, contentType);
			var file = _catalogue.GetContentFile(path);
			return file != null ? Results.File(file, contentType) : Results.NotFound();
		}

		private static IResult Json(object value)
		{
			return Results.Text(JsonConvert.SerializeObject(value, JsonSettings), "application/json");
		}

		private static IResult Error(int statusCode, string error)
		{
			return Results.Text(JsonConvert.SerializeObject(new ResponseDtoBase { StatusCode = statusCode, Error = error }, JsonSettings), "application/json", statusCode: statusCode);
		}

		private static bool IsLoopback(string urls)
		{
			return urls.Split(';').All(u => Uri.TryCreate(u.Trim(), UriKind.Absolute, out var uri)
				&& (uri.IsLoopback || IPAddress.TryParse(uri.Host, out var ip) && IPAddress.IsLoopback(ip)));
		}
	}
}
