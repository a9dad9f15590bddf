/*
 * Builds a device description XML file from an embedded template by filling its %MachineName% and
 * %DataItems% placeholders, writing one DataItem element per item marked for install; the result
 * overwrites the file at path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;

namespace ConfigureStatusMonitorServer.DataAccess
{
    class DevicesXmlWriter
    {
        public static void ConfigureDevicesXml(string path, string machineName, List<DataItem> dataItems)
        {
            var templateContent = ReadResource("ConfigureStatusMonitorServer.Templates.Devices.xml");
            templateContent = templateContent.Replace("%MachineName%", SecurityElement.Escape(machineName));

            var dataItemLines = string.Empty;
            foreach (var dataItem in dataItems.Where(d => d.Install))
            {
                // Each element gets three leading tabs and a trailing newline.
                dataItemLines += "\t\t\t" + GetDataItemLine(dataItem) + Environment.NewLine;
            }

            // TrimEnd drops the final newline so that text after the placeholder stays on its
            // line; with no installable items the placeholder becomes empty.
            templateContent = templateContent.Replace("%DataItems%", dataItemLines.TrimEnd());
            File.WriteAllText(path, templateContent);
        }

        private static string ReadResource(string name)
        {
            // If no resource has this name, the stream is null and the StreamReader constructor
            // throws ArgumentNullException.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        private static string GetDataItemLine(DataItem dataItem)
        {
            // Attribute values are escaped for XML; subType is written only when it has
            // non-whitespace content.
            string item = $"<DataItem category=\"{SecurityElement.Escape(dataItem.Category)}\" id=\"{SecurityElement.Escape(dataItem.Id)}\" name=\"{SecurityElement.Escape(dataItem.Name)}\" type=\"{SecurityElement.Escape(dataItem.Type)}\"";

            if (!string.IsNullOrWhiteSpace(dataItem.SubType))
            {
                item += $" subType=\"{SecurityElement.Escape(dataItem.SubType)}\"";
            }

            item += "/>";

            return item;
        }
    }
}
