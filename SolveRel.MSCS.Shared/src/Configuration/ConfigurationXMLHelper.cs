using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace SolveRel.MSCS.Shared.Configuration
{
#pragma warning disable 1591

	/// <summary>
	/// A static class that contains helper functions for working 
	/// with xml configuration files.  These configuration files 
	/// contain various data settings that provide application settings.
	/// This class makes retrieving and setting these files easier.
	/// </summary>
	internal static class ConfigurationXMLHelper
	{
		private const string ConfigurationRootElement = "Configuration";
		private const string SectionElement = "Section";
		private const string ValueElement = "Value";

		private const string SectionKeyAttribute = "Key";
		private const string ValueNameAttribute = "Name";
		private const string ValueActionAttribute = "Action";

	    /// <summary>
	    /// The key is put inside single quotes unescaped, so a key containing an apostrophe
	    /// produces an invalid XPath.
	    /// </summary>
	    private static string SectionXPath(string sectionKey)
		{
			return String.Format(CultureInfo.InvariantCulture, "{0}[@{1}='{2}']", SectionElement, SectionKeyAttribute, sectionKey);
		}

		private static string ValueXPath(string valueName)
		{
			return String.Format(CultureInfo.InvariantCulture, "{0}[@{1}='{2}']", ValueElement, ValueNameAttribute, valueName);
		}

		#region Methods

		/// <summary>
		/// Locates a value within an XML node.
		/// </summary>
		/// <param name="xdoc">This is the top xml element to parse from.</param>
		/// <param name="sectionPath">Path to the value sounding in the format "ConfigSection/SubSection"</param>
		/// <param name="entryName">This is the value you wish to retrieve.</param>
		/// <returns></returns>
		public static XmlNode GetValue(XmlDocument xdoc, string sectionPath, string entryName)
		{
			// Example: "code/settings" with "tempValue" gives
			// Configuration/Section[@Key='code']/Section[@Key='settings']/Value[@Name='tempValue'].
			// Attribute names are case sensitive, so files must use Key and Name.
			string[] sections = SplitSectionPath(sectionPath);

			var path = new StringBuilder(ConfigurationRootElement);
		    foreach (string sectionKey in sections)
		    {
                path.AppendFormat(CultureInfo.CurrentCulture, "/{0}", SectionXPath(sectionKey));
		    }

		    path.AppendFormat(CultureInfo.CurrentCulture, "/{0}", ValueXPath(entryName));

		    return xdoc.SelectSingleNode(path.ToString());
		}

		#region Create Methods

		/// <summary>
		/// Creates a tag within an xml element.  This is used for storing configuration data
		/// in an xml format.
		/// </summary>
		/// <param name="xdoc">This is the root xml element to start creating the xml tags from.</param>
		/// <param name="sectionPath">Path to the value sounding in the format "ConfigSection/SubSection"</param>
		/// <param name="entryName">This is the value that should be saved.</param>
		/// <returns></returns>
		public static XmlNode CreateValue(ref XmlDocument xdoc, string sectionPath, string entryName)
		{
			string[] sections = SplitSectionPath(sectionPath);
			// Missing Section elements along the path are created. The root Configuration element
			// must already exist, otherwise the node here is null.
			XmlNode node = GetSection(sections, 0, xdoc.SelectSingleNode(ConfigurationRootElement), xdoc, true);
			XmlNode value = node.SelectSingleNode(ValueXPath(entryName));
			if(value == null)
			{
				value = CreateElement(ValueElement, xdoc);
				value.Attributes.Append(CreateAttribute(ValueNameAttribute, entryName, xdoc));
				node.AppendChild(value);
			}

			return value;
		}
        #endregion Create Methods

		/// <summary>
		/// Locates a Section within an XML node and returns it.  This is used for storing configuration data
        /// in an xml format.
		/// </summary>
		/// <param name="xdoc">This is the root xml element to search from.</param>
		/// <param name="sectionPath"></param>
		/// <returns></returns>
		public static XmlNode GetSection(XmlDocument xdoc, string sectionPath)
		{
			string[] sections = SplitSectionPath(sectionPath);
			return GetSection(sections,0,xdoc.SelectSingleNode(ConfigurationRootElement), xdoc, false);
		}

		/// <summary>
		/// Helper function to split the sectionPath string into a string array
		/// </summary>
		/// <param name="sectionPath">This is the section path to split into an array e.g. Section/Subsection</param>
		/// <returns>This is a string array containing the sections of the string e.g. [Section, Subsection]</returns>
		public static string[] SplitSectionPath(string sectionPath)
		{
			// Empty pieces are dropped, so "/a//b/" splits to [a, b] and "" splits to an empty
			// array. A null path throws.
			return sectionPath.Split(Constants.SectionPathDelimiter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			
		}

		/// <summary>
		/// Creates an xml element for use with xml documents.  Used when working with the configuration files.
		/// </summary>
		/// <param name="elementName"></param>
		/// <param name="xdoc"></param>
		/// <returns></returns>
		private static XmlNode CreateElement(string elementName, XmlDocument xdoc)
		{
			XmlNode xnew = xdoc.CreateNode(XmlNodeType.Element, elementName, "");
			return xnew;
		}

		/// <summary>
		/// Creates an xml attribute for use with xml documents.  Used when working with configuration files.
		/// </summary>
		/// <param name="attributeName"></param>
		/// <param name="attributeValue"></param>
		/// <param name="xdoc"></param>
		/// <returns></returns>
		private static XmlAttribute CreateAttribute(string attributeName, string attributeValue, XmlDocument xdoc)
		{
			XmlAttribute xnew = xdoc.CreateAttribute(attributeName);
			xnew.Value = attributeValue;

			return xnew;
		}

		/// <summary>
		/// This section returns the xml section (and creates it if necessary) back from the configuration file.
		/// </summary>
		/// <param name="sections">This is an array of xml element strings that will be created (if
		///  didn't exist) or returned if already exist.  The elements are formatted as
		///  <Section key="sectionName"/></param>
		/// <param name="index">This is the beginning index of the sections array to process.  Initially this 
		///  function will be called with a value of 0.</param>
		/// <param name="nodeSection">This is the xml node to start processing from.</param>
		/// <param name="xdoc">This is the xml document that contains the xml element to be created.</param>
		/// <param name="createIfDoesntExist">Set this to true to automatically create xml elements when asked to
		/// retrieve a value or node section from the xml file.</param>
		/// <returns></returns>
		private static XmlNode GetSection(string[] sections, int index, XmlNode nodeSection, XmlDocument xdoc, bool createIfDoesntExist)
		{
			// Recursion ends when every section is consumed and returns the deepest node; with an
			// empty array that is the starting node.
			if(index == sections.Length)
			{
				return nodeSection;
			}
			var node = nodeSection.SelectSingleNode(SectionXPath(sections[index]));
			if(node == null)
			{
				if(createIfDoesntExist)
				{
					node = xdoc.CreateNode(XmlNodeType.Element, SectionElement, "");
					node.Attributes.Append(CreateAttribute(SectionKeyAttribute, sections[index], xdoc));
					nodeSection.AppendChild(node);
				}
				else
				{
					return null;
				}
			}
			return GetSection(sections, ++index, node, xdoc, createIfDoesntExist);
		}


		/// <summary>
		/// Merges the template file into the passed in configuration file.  
		/// </summary>
		/// <param name="configFile">This is the configuration xml file to be merged with the template file.</param>
		/// <param name="templateFilename">This is the new configuration xml file that is to be merged on top 
		///  of the existing configuration xml file.</param>
		public static void MergeTemplate(Stream configFile, string templateFilename)
		{
			if (File.Exists(templateFilename)==false)
			{
				return;
			}
            // The template is opened with FileShare.None so no other process changes it mid-merge.
            // It is closed and deleted only after the merged config has been saved.
            using var templateStream = new FileStream(templateFilename, FileMode.Open, FileAccess.Read, FileShare.None);
			var templateDoc = new XmlDocument();
			templateDoc.XmlResolver = null;
			// Loading the config here moves its stream position, which is why both exits that
			// continue reset Position to 0.
			XmlDocument config = LoadXmlFromStream(configFile);

			if(templateStream.Length == 0)
			{
				// no template, so nothing to merge in, just return without doing anything
				templateStream.Close();
				configFile.Position = 0;
				return;
			}
			templateDoc.Load(templateStream);

			// A template with no root element returns without deleting the file.
			if(templateDoc.DocumentElement == null)
			{
				return;
			}

			// The root element's own name is not used; the xpath starts empty and only Section Key
			// values are added to it.
			MergeSections(config, templateDoc.DocumentElement, "");
			SaveXmlToStream(configFile, config);
			configFile.Position = 0;
			// Clean up the merged section
			templateStream.Close();
			File.Delete(templateFilename);
		}

		/// <summary>
		/// recursive function that merges the sections from the template xml document into the configuration xml document
		/// </summary>
		/// <param name="config">This is the configuration xml document to merge into (destination doc).</param>
		/// <param name="template">This is the template xml document to merge (source doc).</param>
		/// <param name="xpath">This is the current xpath for this section to merge.  The first xpath section should start as an empty string "".</param>
		private static void MergeSections(XmlDocument config, XmlNode template, string xpath)
		{
			// First find all of the sections
			foreach(XmlNode section in template.ChildNodes)
			{
				if(section.Name == SectionElement)
				{
					// then find all the values in the section
					foreach(XmlNode subSection in section.ChildNodes)
					{
						if(subSection.Name == ValueElement)
						{
							// see if the action is specifed, and if so use it, else use the default action
							var action = subSection.Attributes[ValueActionAttribute];
							// A missing or unknown Action falls back to Write, which adds a value
							// only when it is not already there.
							MergeAction mergeAction = MergeAction.Write;
						    if (action != null)
						    {
						        switch (action.Value.ToUpperInvariant())
						        {
						            case "WRITE":
						                mergeAction = MergeAction.Write;
						                break;
						            case "DELETE":
						                mergeAction = MergeAction.Delete;
						                break;
						            case "OVERWRITE":
						                mergeAction = MergeAction.Overwrite;
						                break;
						            default:
						                mergeAction = MergeAction.Write;
						                break;
						        }
						    }


						    // build the xpath for the final combination
						    var configXPath = xpath + "/" + section.Attributes[SectionKeyAttribute].Value;
						    var valueName = subSection.Attributes[ValueNameAttribute].Value;
						    if (mergeAction == MergeAction.Write || mergeAction == MergeAction.Overwrite)
						    {
						        WriteMergeValue(config, configXPath, valueName, mergeAction, subSection.InnerXml);
						    }
						    else if (mergeAction == MergeAction.Delete)
						    {
						        DeleteValue(config, configXPath, valueName);
						    }
						}
						// A nested Section makes the call recurse on the parent section again with
						// the same xpath; the parent's values are then merged a second time and
						// the child's key is never added to the path.
						if (subSection.Name == SectionElement)
						{
							MergeSections(config, section, xpath + "/" + section.Attributes[SectionKeyAttribute].Value);
						}
					}
				}
			}
	
		}

        /// <summary>
        /// This method is called to handle all the different options that can be used to merge the config file during a merge template call.  This
		/// function supports how to write the value to the destination document.  The function has to handle testing if the value already exists, if
		/// it should be overwritten for OverWrite mode, and testing to see if it exists if the ActionMode is write to create it, if it doesn't exist.
        /// </summary>
        /// <param name="xdoc">This is the xml document to modify when writing the merge value.</param>
        /// <param name="sectionPath">This is the section path to create or modify.</param>
        /// <param name="entryName">This is the name of the value entry to create or write.  Referring to the Name attribute in the source</param>
		/// <param name="action">This is the action mode that determines how the merge will work.</param>
		/// <param name="value">This is the value to write, if written.</param>
        private static void WriteMergeValue(XmlDocument xdoc, string sectionPath, string entryName, MergeAction action, string value)
        {
            bool writeSetting = false;
            // Overwrite always replaces the value; Write only fills it in when absent, so local
            // edits survive a template merge.
            if (action == MergeAction.Overwrite)
            {
                writeSetting = true;
            }
            else if (action == MergeAction.Write)
            {
                var node = GetValue(xdoc, sectionPath, entryName);
                if (node == null)
                {
                    writeSetting = true;
                }
            }

            if (writeSetting)
            {
                var node = CreateValue(ref xdoc, sectionPath, entryName);
                node.InnerXml = value;
            }
        }
        /// <summary>
		/// deletes a value in the config file by removing it from the xvml file
		/// </summary>
		/// <param name="xdoc">the xml document from the config file</param>
		/// <param name="sectionPath">the appsetting section</param>
		/// <param name="entryName">the key name</param>
		public static void DeleteValue(XmlDocument xdoc, string sectionPath, string entryName)
		{
			XmlNode node = GetValue(xdoc, sectionPath, entryName);

			if (node != null)
			{
				XmlNode parentNode = node.ParentNode;
				parentNode.RemoveChild(node);
				// When the value was the last child of its section, the section and any ancestors
				// left empty are pruned as well.
				if(!parentNode.HasChildNodes)
				{
					DeleteSection(xdoc, sectionPath);
				}
			}
		}

		/// <summary>
		/// deletes a section from the xml file
		/// </summary>
		/// <param name="xDoc"></param>
		/// <param name="sectionPath">the path to the section separated with slashes ej "connectionStrings/SQLServer"</param>
		public static void DeleteSection(XmlDocument xDoc, string sectionPath)
		{
			XmlNode node = GetSection(xDoc, sectionPath);
			if (node == null)
			{
				return;
			}
			XmlNode parentNode = node.ParentNode;
			
			// Remove the node only if it isn't the root document
			if (node == xDoc.DocumentElement)
			{
				// we'll remove all children nodes if the current node is the root node
				while (node.HasChildNodes)
				{
					node.RemoveChild(node.FirstChild);
				}
				return;
				// Can't remove the root node because it will destroy the Document!!!
			}
			parentNode.RemoveChild(node);
			// OK, we now have removed the child node, we need to start removing nodes
			// but only if they don't have any more child nodes
			while (parentNode != xDoc.DocumentElement && !parentNode.HasChildNodes)
			{
				XmlNode removeParent = parentNode.ParentNode;
				removeParent.RemoveChild(parentNode);
	
				parentNode = removeParent;
				if (parentNode == xDoc.DocumentElement)
				{
					// can't remove the root node because it will destroy the document, so we'll end here...
					return;
				}
			}
		}

		public static XmlDocument LoadXmlFromStream(Stream stream)
        {
			var xdoc = new XmlDocument();
			xdoc.XmlResolver = null;

			// An empty stream, such as a file just created by OpenOrCreate, gets a fresh
			// Configuration root and UTF-8 declaration so CreateValue always has a root to work
			// from.
			if(stream.Length == 0)
            {
                xdoc.LoadXml("<Configuration xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />");
				XmlDeclaration dec = xdoc.CreateXmlDeclaration("1.0", "utf-8", null);
				xdoc.InsertBefore(dec, xdoc.DocumentElement);
			}
			else
			{
				xdoc.Load(stream);
			}
			return xdoc;
		}

		public static void SaveXmlToStream(Stream stream, XmlDocument xdoc)
		{
			// Writes from the start and then truncates at the end of the new content. Without
			// SetLength a shorter document would leave tail bytes from the old one and the XML
			// would be corrupt.
			stream.Position = 0;
			xdoc.Save(stream);
			stream.SetLength(stream.Position);
		}


		#endregion // End: Methods

	}
}
