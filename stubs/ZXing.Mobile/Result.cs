// Stand-in for ZXing.Result: the text of a barcode that was read.
namespace ZXing
{
    public class Result
    {
        internal Result(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Only Text here; ZXing's Result also carries the raw bytes, result points and barcode
        /// format.
        /// </summary>
        public string Text { get; private set; }
    }
}
