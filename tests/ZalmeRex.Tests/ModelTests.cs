/*
 * Checks that a ResponseDTO writes its status as a numeric Code, NO_RECORD_FOUND as 1006, and
 * reads it back to the same enum with Data unchanged.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;

namespace ZalmeRex.Tests
{
    public class ModelTests
    {
        [Fact]
        public void ResponseStatusTravelsAsCodeAndComesBack()
        {
            var json = JsonConvert.SerializeObject(new ResponseDTO<string> { Status = ResponseStatusEnum.NO_RECORD_FOUND, Data = "x" });

            Assert.Equal(1006, (int)JObject.Parse(json)["Code"]);
            var back = JsonConvert.DeserializeObject<ResponseDTO<string>>(json);
            Assert.Equal(ResponseStatusEnum.NO_RECORD_FOUND, back.Status);
            Assert.Equal("x", back.Data);
        }
    }
}
