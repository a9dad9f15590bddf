/*
 * Reads MTConnect data item definitions from an XML file into DataItem objects. Each public reader
 * loads the document, takes the namespace from its root so that element lookups match a default
 * namespace, and hands the element holding DataItems to a shared parser that works item by item. A
 * bad item is dropped, and a missing file, element or path yields an empty list instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ConfigureStatusMonitorServer.DataAccess
{
    class DevicesXmlReader
    {
        public static List<DataItem> ReadDataItemsOfDevicesXml(string path)
        {
            try
            {
                var document = XDocument.Load(path);
                var ns = document.Root.Name.Namespace;
                var devices = document.Element(ns + "MTConnectDevices").Element(ns + "Devices").Elements(ns + "Device");

                foreach (var device in devices)
                {
                    var dataItems = TryParseDataItems(device, ns);

                    // TryParseDataItems never returns null, so the first Device element's list is
                    // returned even when it is empty, and later devices are not read.
                    if (dataItems != null)
                    {
                        return dataItems;
                    }
                }
                // Reached only when the document has no Device elements.
                return new List<DataItem>();
            }
            catch (Exception)
            {
                return new List<DataItem>();
            }
        }

        public static List<DataItem> ReadDataItemsOfConfigXml(string path)
        {
            try
            {
                var document = XDocument.Load(path);
                var ns = document.Root.Name.Namespace;

                return TryParseDataItems(document.Element(ns + "Configuration"), ns).Where(i => i != null).ToList();
            }
            catch (Exception)
            {
                return new List<DataItem>();
            }
        }

        private static List<DataItem> TryParseDataItems(XElement deviceElement, XNamespace documentNamespace)
        {
            try
            {
                // A missing DataItems child throws here, which gives an empty list.
                var dataItems = deviceElement.Element(documentNamespace + "DataItems").Elements(documentNamespace + "DataItem");
                var parsedDataItems = new List<DataItem>();

                foreach (var dataItem in dataItems)
                {
                    var parsedDataItem = TryParseDataItem(dataItem);

                    if (parsedDataItem != null)
                    {
                        parsedDataItems.Add(parsedDataItem);
                    }
                }
                return parsedDataItems;
            }
            catch (Exception)
            {
                return new List<DataItem>();
            }
        }

        private static DataItem TryParseDataItem(XElement dataItemElement)
        {
            try
            {
                // Unprefixed attributes carry no namespace even under a default one; name and
                // subType may be absent and then become null.
                var name = dataItemElement.Attribute(XNamespace.None + "name")?.Value;
                var type = dataItemElement.Attribute(XNamespace.None + "type").Value;
                var subType = dataItemElement.Attribute(XNamespace.None + "subType")?.Value;
                var id = dataItemElement.Attribute(XNamespace.None + "id").Value;

                // A missing type, id or category attribute throws, so the item is skipped by
                // returning null.
                return new DataItem(dataItemElement.Attribute(XNamespace.None + "category").Value, id, name, type, subType, true);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
