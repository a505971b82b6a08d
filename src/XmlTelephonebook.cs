/*
 * Writes and edits per-group phone book XML files in Settings.Map, named from
 * FileNameTelephonebook plus the group name. makeNewXmlFile creates a file holding one empty
 * Telephone entry. appendXml adds a Name and Number entry to the group's _temp.xml file.
 * RemoveNodes then strips entries that have no number or no text at all. Each method catches its
 * own exceptions and logs them through Logging.Log instead of passing them on.
 */
namespace QualaRix
{
    using System;
    using System.Text;
    using System.Xml;
    using System.IO;

    public static class XmlTelephonebook
    {
        public static void makeNewXmlFile(string groupName)
        {
            XmlTextWriter xmlTextWriter = null;

            try
            {
                if (!Directory.Exists(Settings.Map))
                {
                    try
                    {
                        // A failure here is ignored; the writer below then fails on the missing
                        // folder, and that error is logged.
                        Directory.CreateDirectory(Settings.Map);
                    }
                    catch (Exception)
                    {
                    }
                }

                // An existing file of the same name is overwritten; e.g. group Work gives
                // telephonebook_Work.xml.
                xmlTextWriter = new XmlTextWriter(Settings.Map + Settings.FileNameTelephonebook + groupName + ".xml", Encoding.UTF8);

                // Passing true writes standalone="yes" in the XML declaration.
                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.Formatting = Formatting.Indented;
                xmlTextWriter.Indentation = 2;

                xmlTextWriter.WriteStartElement("NewDataSet");
                xmlTextWriter.WriteStartElement("Telephone");
                xmlTextWriter.WriteStartElement("Name");
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteStartElement("Number");
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
            }
            catch (Exception ex)
            {
                Logging.Log("xmltele makenewxmlfile", ex);
            }
            // Closing after the catch runs both on success and after an error once the writer
            // exists, so the file handle is released either way.
            if (xmlTextWriter != null)
            {
                xmlTextWriter.Close();
            }
        }

        public static void appendXml(string name, string number, string groupName)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                // This edits the group's _temp copy, not its main file.
                xmlDoc.Load(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml");

                var xmlMainElement = xmlDoc.CreateElement("Telephone");

                var nameElement = xmlDoc.CreateElement("Name");
                var nameText = xmlDoc.CreateTextNode(name);
                nameElement.AppendChild(nameText);
                xmlMainElement.AppendChild(nameElement);

                // The entry is attached before Number is added; this causes no problem because the
                // document is saved only after both children exist.
                xmlDoc.DocumentElement.AppendChild(xmlMainElement);

                var numberElement = xmlDoc.CreateElement("Number");
                var numberText = xmlDoc.CreateTextNode(number);
                numberElement.AppendChild(numberText);
                xmlMainElement.AppendChild(numberElement);

                xmlDoc.Save(Settings.Map + Settings.FileNameTelephonebook + groupName + "_temp.xml");

                // RemoveNodes takes a name relative to Settings.Map, so only the file name is
                // passed; an entry added with an empty number is removed again here.
                RemoveNodes(Settings.FileNameTelephonebook + groupName + "_temp.xml");
            }
            catch (Exception ex)
            {
                Logging.Log("xmltele appendxml", ex);
            }
        }

        public static void RemoveNodes(string file)
        {
            try
            {
                var xmldoc = new XmlDocument();
                xmldoc.Load(Settings.Map + file);

                // Matches entries whose Number is empty, e.g. Name Ann with an empty Number;
                // entries with no Number child at all are not matched here.
                XmlNodeList subnodes = xmldoc.SelectNodes("/NewDataSet/Telephone[Number='']");
                for (int i = 0; i < subnodes.Count; i++)
                {
                    subnodes[i].ParentNode.RemoveChild(subnodes[i]);

                }

                // This second pass removes direct children of the root whose whole text is empty,
                // such as an entry holding only an empty Name.
                foreach (XmlElement node in xmldoc.DocumentElement)
                {
                    if (node.InnerText.Equals(""))
                    {
                        //first remove node's children
                        foreach (XmlElement child in node.ChildNodes)
                        {
                            child.RemoveAll();
                        }

                        //and now remove node itself
                        node.ParentNode.RemoveChild(node);
                    }
                }

                // Saves over the same file that was loaded.
                xmldoc.Save(Settings.Map + file);
            }
            catch (Exception ex)
            {
                Logging.Log("xmltele removenodes", ex);
            }
        }
    }
}
