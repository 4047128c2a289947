/*
 * Describes one package row: weight and dimensions stored as text, a quantity, a row number,
 * units, a custom value and box-size choices. The constructor starts each row as one item numbered
 * 1, with empty measurement text, empty box size text, an empty box list, kilograms and
 * centimetres. The four measurement setters turn null into an empty string, so Weight, Length,
 * Width and Height never return null. No other setter validates its input.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common.GlobalTypes;

namespace ZalmeRex.Model.Customer.Shared
{
    public class PackageDetailDTO
    {
        #region Private Variable
        private string _Weight;
        private string _Length;
        private string _Width;
        private string _Height;
        private int _Quantity;
        #endregion Private Variable
        /// <summary>
        /// Sets SNo and Quantity to 1 and the text fields to empty, so a new row reads as a single
        /// blank package rather than holding nulls.
        /// </summary>
        public PackageDetailDTO()
        {
            SNo = 1;
            Weight = string.Empty;
            Length = string.Empty;
            Height = string.Empty;
            Width = string.Empty;
            BoxSize = string.Empty;
            BoxSizes = new List<Packaging>();
            WeightUnit = WeightUnits.KG;
            DimensionUnit = DimensionUnits.CM;
            Quantity = 1;
        }
        /// <summary>
        /// Row number. It starts at 1 and nothing in this class changes it, so numbering rows in a
        /// list is left to the caller.
        /// </summary>
        public int SNo { get; set; }
        /// <summary>
        /// Backed by _Quantity with no checks, so zero or negative values are stored exactly as
        /// given.
        /// </summary>
        public int Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }

        public string Weight
        {
            get
            {
                return _Weight;
            }
            set
            {
                // A null value becomes an empty string. Any other text is kept unchanged,
                // including text that is not a number.
                if (value != null)
                {
                    _Weight = value;
                }
                else
                {
                    _Weight = string.Empty;
                }
            }
        }

        /// <summary>
        /// Length, Width and Height follow the same rule as Weight: null becomes empty and any
        /// other text is kept.
        /// </summary>
        public string Length
        {
            get
            {
                return _Length;
            }
            set
            {
                if (value != null)
                {
                    _Length = value;
                }
                else
                {
                    _Length = string.Empty;
                }
            }
        }

        public string Width
        {
            get
            {
                return _Width;
            }
            set
            {
                if (value != null)
                {
                    _Width = value;
                }
                else
                {
                    _Width = string.Empty;
                }
            }
        }

        public string Height
        {
            get
            {
                return _Height;
            }
            set
            {
                if (value != null)
                {
                    _Height = value;
                }
                else
                {
                    _Height = string.Empty;
                }
            }
        }

        public decimal CustomValue { get; set; }
        public string BarCodeTextRepresentation { get; set; }
        public bool IsVisibleCopyNextRow { get; set; }
        /// <summary>
        /// Unlike the four measurement strings, BoxSize has no null guard; it stays empty only
        /// until something assigns null.
        /// </summary>
        public string BoxSize { get; set; }
        public List<Packaging> BoxSizes { get; set; }
        public WeightUnits WeightUnit { get; set; }
        public DimensionUnits DimensionUnit { get; set; }
    }
}
