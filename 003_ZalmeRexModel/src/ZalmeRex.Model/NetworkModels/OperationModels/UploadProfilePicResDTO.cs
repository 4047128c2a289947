/*
 * Returns an uploaded profile picture's file name and its storage URL; the JSON names match the
 * property names exactly.
 */
using Newtonsoft.Json;

namespace ZalmeRex.Model.NetworkModels
{
    public class UploadProfilePicResDTO
    {
        public UploadProfilePicResDTO()
        {
        }

        [JsonProperty(PropertyName = "ImageName")]
        public string ImageName { get; set; }

        [JsonProperty(PropertyName = "S3ProfilePicUrl")]
        public string S3ProfilePicUrl { get; set; }
    }
}
