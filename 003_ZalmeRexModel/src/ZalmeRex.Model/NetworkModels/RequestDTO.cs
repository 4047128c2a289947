using System;

namespace ZalmeRex.Model.NetworkModels
{
    /// <summary>
    /// Standard DTo format received by visual layer
    /// </summary>
    /// <typeparam name="T">Any type of Model/DTO which visual layer requires</typeparam>
    public class RequestDTO<T>
    {
        /// <summary>
        /// PageSize is not set here and stays 0. The sort fields and Message stay null, and Status
        /// keeps the enum's zero value.
        /// </summary>
        public RequestDTO()
        {
            this.Total = 0;
            this.Page = 0;
            // This is null for reference types and zero for value types.
            this.Data = default(T);
        }

        public int Total { get; set; }

        public int Page { get; set; }

        public int PageSize { get; set; }

        /// <summary>
        /// Type of Model/DTO which visual layer requires
        /// </summary>
        public T Data { get; set; }

        public string Sortdatafield { get; set; }

        public string SortOrder { get; set; }
        
        public string Message { get; set; }

        public Enums.ResponseStatusEnum Status { get; set; }
    }
}
