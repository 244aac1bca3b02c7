// Stand-in for MaxIm DL's automation interface, which can't be had here: the enumerations, with
// the members that ObserveThread uses.
namespace MaxIm
{
    public enum AlignType { gcAlignCM }

    public enum CombineType { gcCombineMean }

    public enum CombineColorType { gcRGBMethod, gcRGBLumMethod }

    public enum PixelDataFormatType { gcDataShort, gcDataFloat }

    public enum ImageFormatType { gcFitsFile }
}
