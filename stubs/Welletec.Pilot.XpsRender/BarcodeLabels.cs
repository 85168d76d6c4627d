// Plain stand-in for the maker's barcode and label layer (Welletec.Pilot.XpsRender.BarcodeLabels),
// not that library: no barcode is drawn and nothing is merged into page content; descriptions and
// streams are handed back as they are.
using System;
using System.IO;
using System.Xml.Linq;

namespace Welletec.Pilot.XpsRender.BarcodeLabels
{
    public class BarcodeLabelsEventArgs : EventArgs
    {
        public BarcodeLabelsEventArgs(string textLabels, string barcode)
        {
            TextLabels = textLabels;
            Barcode = barcode;
        }

        public BarcodeLabelsEventArgs(Exception error)
        {
            Error = error;
        }

        public string TextLabels { get; }
        public string Barcode { get; }
        public Exception Error { get; }
    }

    public interface IBarcodeLabelImporter
    {
        EventHandler<BarcodeLabelsEventArgs> OnLoaded { get; set; }
        BarcodeLabelsEventArgs Load();
        void LoadAsync();
    }

    public interface IBarcodeLabelsModifier
    {
        void SaveLabels(string textLabels);
        void SaveBarcode(string barcodeTextDescription);
    }

    public interface IBarcodeLabelsFactory
    {
        IBarcodeLabelImporter GetImporter();
        IBarcodeLabelsModifier GetModifier();
    }

    public class BarcodeLabelContent
    {
        public string TextLabelsDescription { get; set; }
        public string BarcodeDescription { get; set; }

        public bool HasContent
        {
            get { return !string.IsNullOrEmpty(TextLabelsDescription) || !string.IsNullOrEmpty(BarcodeDescription); }
        }
    }

    public class BarcodeCreator
    {
    }

    public class BarcodeLabelsXpsWriter
    {
        /// <summary>
        /// The description is handed back as the barcode markup.
        /// </summary>
        public static string GetBarcode(XElement barcodeDescription, string value)
        {
            return barcodeDescription.ToString();
        }

        public static string GetConstantBarcode(string barcode)
        {
            return barcode;
        }

        public static string GetConstantTextLabel(string textLabels)
        {
            return textLabels;
        }

        public static bool HasBarcodeOrLabels(Stream stream)
        {
            return false;
        }
    }

    public class BarcodeLabelsMerger
    {
        public BarcodeLabelsMerger(BarcodeLabelsXpsWriter writer, BarcodeCreator creator)
        {
        }

        /// <summary>
        /// Merges nothing and hands the original stream back.
        /// </summary>
        public Stream Merge(Stream origin, string textLabels, string barcode)
        {
            return origin;
        }
    }
}
