// Stand-in for MaxIm DL's image document, which can't be had here. It keeps its pixels in memory
// as planes of floats, one for a greyscale image and three for a colour one, and writes and reads
// plain FITS files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MaxIm
{
    public class Document
    {
        private const int FitsBlockSize = 2880;
        private const int FitsCardSize = 80;

        internal float[,,] Pixels; // [plane, row, column]

        public Document()
        {
        }

        internal Document(float[,,] pixels)
        {
            Pixels = pixels;
        }

        public string DisplayName { get; set; }

        public void Close()
        {
            Pixels = null;
        }

        public Document Duplicate()
        {
            return new Document((float[,,])Pixels.Clone()) { DisplayName = DisplayName };
        }

        /// <summary>
        /// Makes this image the per-pixel mean of the documents in files.
        /// </summary>
        public void CombineImages(AlignType align, bool subPixel, CombineType method, bool normalize, object files)
        {
            Document[] documents = ((IEnumerable)files).Cast<Document>().ToArray();
            float[,,] first = documents[0].Pixels;
            var mean = new float[first.GetLength(0), first.GetLength(1), first.GetLength(2)];
            ForEachPixel(mean, (plane, y, x) => mean[plane, y, x] = documents.Average(d => d.Pixels[plane, y, x]));
            Pixels = mean;
        }

        /// <summary>
        /// The simulated camera does not drift, so the images are already registered.
        /// </summary>
        public void AlignImages(AlignType align, bool subPixel, object files)
        {
        }

        /// <summary>
        /// Makes this a colour image of the red, green and blue documents, weighted by the
        /// application's RGB coefficients. With gcRGBLumMethod each pixel is then scaled so that its
        /// brightness, the mean of its channels, follows the luminance document by lumWeight percent.
        /// </summary>
        public void CombineColor(CombineColorType type, bool align, object red, object green, object blue, object lum, object lumWeight, object brightness)
        {
            Document[] channels = { (Document)red, (Document)green, (Document)blue };
            float[] weights = ApplicationClass.RGBCoeffs;
            float[,,] first = channels[0].Pixels;
            Pixels = new float[3, first.GetLength(1), first.GetLength(2)];
            ForEachPixel(Pixels, (plane, y, x) => Pixels[plane, y, x] = weights[plane] * channels[plane].Pixels[0, y, x]);

            if (type == CombineColorType.gcRGBLumMethod)
            {
                float[,,] luminance = ((Document)lum).Pixels;
                double lumFraction = Convert.ToDouble(lumWeight) / 100;
                ForEachPixel(luminance, (plane, y, x) =>
                {
                    double pixelBrightness = (Pixels[0, y, x] + Pixels[1, y, x] + Pixels[2, y, x]) / 3;
                    if (pixelBrightness <= 0) return;
                    double scale = 1 + lumFraction * (luminance[0, y, x] / pixelBrightness - 1);
                    for (int channel = 0; channel < 3; channel++)
                    {
                        Pixels[channel, y, x] = (float)(Pixels[channel, y, x] * scale);
                    }
                });
            }
        }

        /// <summary>
        /// No window is shown here, so there is nothing to bring forward.
        /// </summary>
        public void BringToTop()
        {
        }

        /// <summary>
        /// Writes a FITS file: 16-bit integers, clipped to their range, for gcDataShort and 32-bit
        /// floats for gcDataFloat, with a third axis of 3 for a colour image.
        /// </summary>
        public void SaveFile(string path, ImageFormatType format, bool stretch, PixelDataFormatType dataFormat, bool compress)
        {
            bool useFloat = dataFormat == PixelDataFormatType.gcDataFloat;
            int planes = Pixels.GetLength(0);
            var header = new StringBuilder();
            AddCard(header, "SIMPLE", "T");
            AddCard(header, "BITPIX", useFloat ? "-32" : "16");
            AddCard(header, "NAXIS", planes > 1 ? "3" : "2");
            AddCard(header, "NAXIS1", Pixels.GetLength(2).ToString());
            AddCard(header, "NAXIS2", Pixels.GetLength(1).ToString());
            if (planes > 1) AddCard(header, "NAXIS3", planes.ToString());
            header.Append("END".PadRight(FitsCardSize));
            while (header.Length % FitsBlockSize != 0) header.Append(' ');

            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(Encoding.ASCII.GetBytes(header.ToString()));
                ForEachPixel(Pixels, (plane, y, x) =>
                {
                    float value = Pixels[plane, y, x];
                    byte[] bytes = useFloat ? BitConverter.GetBytes(value)
                        : BitConverter.GetBytes((short)Math.Round(Math.Max(short.MinValue, Math.Min(short.MaxValue, value))));
                    Array.Reverse(bytes); // FITS data is big-endian
                    writer.Write(bytes);
                });
                while (writer.BaseStream.Length % FitsBlockSize != 0) writer.Write((byte)0);
            }
        }

        /// <summary>
        /// Reads a FITS file that SaveFile wrote.
        /// </summary>
        internal static Document Load(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            var keywords = new Dictionary<string, int>();
            int offset = 0;
            for (string card; !(card = Encoding.ASCII.GetString(data, offset, FitsCardSize)).StartsWith("END "); offset += FitsCardSize)
            {
                if (int.TryParse(card.Substring(10).Trim(), out int value)) keywords[card.Substring(0, 8).Trim()] = value;
            }
            offset = (offset / FitsBlockSize + 1) * FitsBlockSize;

            int bitpix = keywords["BITPIX"];
            int bytesPerPixel = Math.Abs(bitpix) / 8;
            int planes = keywords["NAXIS"] > 2 ? keywords["NAXIS3"] : 1;
            var pixels = new float[planes, keywords["NAXIS2"], keywords["NAXIS1"]];
            ForEachPixel(pixels, (plane, y, x) =>
            {
                byte[] bytes = new byte[bytesPerPixel];
                Array.Copy(data, offset, bytes, 0, bytesPerPixel);
                Array.Reverse(bytes);
                pixels[plane, y, x] = bitpix == -32 ? BitConverter.ToSingle(bytes, 0) : BitConverter.ToInt16(bytes, 0);
                offset += bytesPerPixel;
            });
            return new Document(pixels);
        }

        internal static void ForEachPixel(float[,,] pixels, Action<int, int, int> action)
        {
            for (int plane = 0; plane < pixels.GetLength(0); plane++)
                for (int y = 0; y < pixels.GetLength(1); y++)
                    for (int x = 0; x < pixels.GetLength(2); x++)
                        action(plane, y, x);
        }

        private static void AddCard(StringBuilder header, string keyword, string value)
        {
            header.Append(string.Format("{0,-8}= {1,20}", keyword, value).PadRight(FitsCardSize));
        }
    }
}
