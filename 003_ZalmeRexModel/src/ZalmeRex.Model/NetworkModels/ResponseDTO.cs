using System;
using ZalmeRex.Model.Enums;
using Newtonsoft.Json;

namespace ZalmeRex.Model.NetworkModels
{
    /// <summary> 
    /// Standard DTO format for all server side methods
    /// </summary>
    /// <typeparam name="T">Any type of Model/DTO which server method contains</typeparam>
    public class ResponseDTO<T>
    {
        #region Constructor

        public ResponseDTO()
        {
            this.Data = default(T);
            // Stamped in UTC ticks, which are 100 ns intervals since 0001-01-01. It marks when
            // this object was built, not when it was sent.
            this.TimeStamp = DateTime.UtcNow.Ticks;
        }
        #endregion

        /// <summary>
        /// Type of Model/DTO which server method contains
        /// </summary>
        public T Data { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Standard Enum to check the status of the call
        /// </summary>
        [JsonProperty(PropertyName = "Code")]
        public ResponseStatusEnum Status { get; set; }

        public string EndPoint { get; set; }

        /// <summary>
        /// TimeStamp returns the time in ticks.
        /// </summary>
        public long TimeStamp { get; set; }

        public string Token { get; set; }

        /// <summary>
        /// Defaults to false and is set apart from Status. In JSON, Status is written under the
        /// name "Code", so clients must read that key.
        /// </summary>
        public bool IsSuccess { get; set; }

        public string RedirectUrl { get; set; }
    }
}
