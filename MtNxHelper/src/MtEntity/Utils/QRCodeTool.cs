using System.Drawing;
using QRCoder;

namespace MtEntity.Utils
{
    /// <summary>
    /// Makes QR code images for reports and drawings.
    /// </summary>
    public static class QRCodeTool
    {
        /// <summary>
        /// Returns a black-on-white QR code of the text, or null for an empty text.
        /// </summary>
        public static Image GetQRCode(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            using (var generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.M))
            using (var code = new QRCode(data))
            {
                return code.GetGraphic(10);
            }
        }
    }
}
