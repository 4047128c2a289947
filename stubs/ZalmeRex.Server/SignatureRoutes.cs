// The ZalmeRex server stand-in: the stored signature (UploadSignature), and the file shelf that chat attachments,
// signatures and invoice documents are kept on; they are served back by ProfileRoutes' /Files/{name} with their signature.
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using static ZalmeRex.Server.Api;

namespace ZalmeRex.Server
{
    public static class SignatureRoutes
    {
        private const long MaxSignatureBytes = 5 * 1048576;

        public static void Map(WebApplication app, Store store)
        {
            // UploadSignatureApiCall: multipart part "file" (an image). The account's signature becomes it: the next login's
            // SignatureUrl gives its address. Answers the stored name and the address, as UploadProfilePic does.
            Api.Map(app, store, "POST", "/Preference/UploadSignature", async c =>
            {
                IFormFile file = c.Http.Request.HasFormContentType ? (await c.Http.Request.ReadFormAsync()).Files["file"] : null;
                if (file == null || file.Length == 0)
                    return Fail<UploadProfilePicResDTO>(ResponseStatusEnum.ERROR, "No signature was sent (multipart part \"file\").");
                if (file.Length > MaxSignatureBytes)
                    return Fail<UploadProfilePicResDTO>(ResponseStatusEnum.ERROR, "The signature image is larger than 5 MB.");
                using var buffer = new MemoryStream();
                await file.CopyToAsync(buffer);
                byte[] bytes = buffer.ToArray();
                string contentType = StoredFiles.ImageTypeOf(bytes) ?? (file.ContentType?.StartsWith("image/", StringComparison.OrdinalIgnoreCase) == true ? file.ContentType : null);
                if (contentType == null)
                    return Fail<UploadProfilePicResDTO>(ResponseStatusEnum.ERROR, "The signature must be an image (JPEG, PNG or GIF).");
                string fileName = string.IsNullOrWhiteSpace(file.FileName) ? "signature.jpg" : file.FileName;
                string url = StoredFiles.Put(c, "signature-" + c.Account.Id, fileName, bytes, contentType, out string name);
                c.Account.SignatureUrl = url;
                return Ok(new UploadProfilePicResDTO { ImageName = name, S3ProfilePicUrl = url }, "Your signature has been saved.");
            });
        }
    }

    /// <summary>Files the server keeps in Store.Files, each under a unique name, served at /Files/{name} with a signed address.</summary>
    public static class StoredFiles
    {
        /// <summary>Keeps the bytes and answers their address on this server.</summary>
        public static string Put(Call c, string prefix, string fileName, byte[] bytes, string contentType) =>
            Put(c, prefix, fileName, bytes, contentType, out _);

        public static string Put(Call c, string prefix, string fileName, byte[] bytes, string contentType, out string name)
        {
            string safe = Regex.Replace(Path.GetFileName(fileName ?? "file"), "[^A-Za-z0-9._-]", "_");
            name = $"{prefix}-{Guid.NewGuid().ToString("N").Substring(0, 8)}-{safe}";
            var stored = new StoredFile
            {
                Bytes = bytes,
                ContentType = contentType ?? "application/octet-stream",
                Signature = Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant()
            };
            c.Store.Files[name] = stored;
            return $"{c.BaseUrl}/Files/{name}?X-Amz-Expires=86400&X-Amz-Signature={stored.Signature}";
        }

        public static string ContentTypeOf(string extension) => extension?.ToLowerInvariant() switch
        {
            ".gif" => "image/gif",
            ".png" => "image/png",
            ".jpg" or ".jpeg" => "image/jpeg",
            ".pdf" => "application/pdf",
            ".txt" => "text/plain",
            ".csv" => "text/csv",
            ".doc" => "application/msword",
            ".docx" => "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ".xls" => "application/vnd.ms-excel",
            ".xlsx" => "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            _ => "application/octet-stream"
        };

        /// <summary>The image type the bytes start with (JPEG, PNG, GIF), or null.</summary>
        public static string ImageTypeOf(byte[] bytes)
        {
            if (bytes.Length >= 3 && bytes[0] == 0xFF && bytes[1] == 0xD8 && bytes[2] == 0xFF)
                return "image/jpeg";
            if (bytes.Length >= 8 && bytes[0] == 0x89 && bytes[1] == 0x50 && bytes[2] == 0x4E && bytes[3] == 0x47)
                return "image/png";
            if (bytes.Length >= 6 && bytes[0] == 0x47 && bytes[1] == 0x49 && bytes[2] == 0x46 && bytes[3] == 0x38)
                return "image/gif";
            return null;
        }
    }
}
