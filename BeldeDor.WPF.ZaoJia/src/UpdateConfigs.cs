/*
 * Updates StandardConfig.xml in the data directory in place. It loads the file through XmlHelper,
 * rewrites the Key of selected Angle entries in two rule nodes to new constants, then appends any
 * missing sections and Config, platform and database entries with default attributes. It saves
 * once at the end. Each addition is guarded by a query for an existing match, so a second run
 * leaves existing entries as they are. UpdateConfigsArea has an empty body, so only
 * UpdateConfigsStandard changes anything.
 */
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.IO;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia
{
    /// <summary>
    /// Holds no state; each call to UpdateConfigsStandard opens, edits and saves the file on its
    /// own.
    /// </summary>
    public class UpdateConfigs
    {
        public UpdateConfigs()
        {
        }

        public void UpdateConfigsArea()
        {
        }

        /// <summary>
        /// Works in a fixed order on one helper instance: key renames, then sections under
        /// /StandardConfig, then entries under the app config, platform and database nodes, then
        /// one save. GetNode and SelectSingleNode results are used without null checks, so the file
        /// must already contain /StandardConfig, both rule nodes with an Angles child, and the
        /// three node paths.
        /// </summary>
        public void UpdateConfigsStandard()
        {
            string configFile = Path.Combine(DirHelper.DataDir, "StandardConfig.xml");
            XmlHelper help = new XmlHelper(configFile, false);

            // Finds Angle children whose Name equals the old constant. Only the first match gets
            // its Key replaced, so any further duplicates keep their old Key; SetAttribute
            // overwrites an existing Key or adds one.
            XmlNodeList xml = help.GetNode(XmlConfigs.STANDARD_RULE_NODE).SelectSingleNode("Angles").SelectNodes(string.Format("Angle[@Name='{0}']", XmlConfigs.STANDARD_PI_YAO_ANGLE));
            if (xml.Count > 0)
            {
                ((XmlElement)xml[0]).SetAttribute("Key", XmlConfigs.STANDARD_NEW_PI_YAO_ANGLE);
            }

            xml = help.GetNode(XmlConfigs.STANDARD_RULE_NODE).SelectSingleNode("Angles").SelectNodes(string.Format("Angle[@Name='{0}']", XmlConfigs.STANDARD_GUI_ZE_ANGLE));
            if (xml.Count > 0)
            {
                ((XmlElement)xml[0]).SetAttribute("Key", XmlConfigs.STANDARD_NEW_GUI_ZE_ANGLE);
            }

            // Same rename for the GXF rule node, which is queried separately and has its own old
            // and new constants.
            xml = help.GetNode(XmlConfigs.STANDARD_GXF_RULE_NODE).SelectSingleNode("Angles").SelectNodes(string.Format("Angle[@Name='{0}']", XmlConfigs.STANDARD_GXF_PI_YAO_ANGLE));
            if (xml.Count > 0)
            {
                ((XmlElement)xml[0]).SetAttribute("Key", XmlConfigs.STANDARD_GXF_NEW_PI_YAO_ANGLE);
            }

            xml = help.GetNode(XmlConfigs.STANDARD_GXF_RULE_NODE).SelectSingleNode("Angles").SelectNodes(string.Format("Angle[@Name='{0}']", XmlConfigs.STANDARD_GXF_GUI_ZE_ANGLE));
            if (xml.Count > 0)
            {
                ((XmlElement)xml[0]).SetAttribute("Key", XmlConfigs.STANDARD_GXF_NEW_GUI_ZE_ANGLE);
            }

            XmlElement node = (XmlElement)help.GetNode("/StandardConfig");
            // A section is added only when the path query returns nothing, so existing sections
            // and their attributes are never overwritten.
            XmlNodeList xmls = node.SelectNodes(XmlConfigs.STANDARD_ANGLES_PATH);
            if (xmls.Count == 0)
            {
                XmlElement angle = help.CreateElement(node, XmlConfigs.STANDARD_ANGLES_NODE);
                angle.SetAttribute("Name", AppRegHelper.ConfigName);
                angle.SetAttribute("ID", "");
                angle.SetAttribute("LastUpdateTime", XmlConfigs.CONFIG_DEFAULT);
                angle.SetAttribute("Frequency", XmlConfigs.STANDARD_ANGLES_FREQUENCY);
            }

            xmls = node.SelectNodes(XmlConfigs.STANDARD_SEGMENTS_PATH);
            if (xmls.Count == 0)
            {
                XmlElement angle = help.CreateElement(node, "StandardSegments");
                angle.SetAttribute("Name", AppRegHelper.ConfigName);
                angle.SetAttribute("ID", "");
                angle.SetAttribute("LastUpdateTime", XmlConfigs.CONFIG_DEFAULT);
                angle.SetAttribute("Frequency", XmlConfigs.STANDARD_SEGMENTS_FREQUENCY);
            }

            // Unlike the two sections above, the price section uses the price online address value
            // for both Name and ID, and its own update time, instead of the config name.
            xmls = node.SelectNodes(XmlConfigs.PRICE_SEGMENTS_PATH);
            if (xmls.Count == 0)
            {
                XmlElement segment = help.CreateElement(node, XmlConfigs.PRICE_SEGMENTS_NODE);
                segment.SetAttribute("Name", XmlConfigs.PRICE_ONLINE_ADDRESS_VALUE);
                segment.SetAttribute("ID", XmlConfigs.PRICE_ONLINE_ADDRESS_VALUE);
                segment.SetAttribute("LastUpdateTime", XmlConfigs.PRICE_SEGMENTS_UPDATE_TIME);
                segment.SetAttribute("Frequency", XmlConfigs.PRICE_SEGMENTS_FREQUENCY);
            }

            XmlElement configItem = (XmlElement)help.GetNode(XmlConfigs.APP_CONFIG_NODE_PATH);
            // Config entries are matched by Key alone, so an entry with the same Key but different
            // other attributes is kept unchanged.
            xmls = configItem.SelectNodes(string.Format("Config[@Key='{0}']", XmlConfigs.PLATFORM_ADDRESS_KEY));
            if (xmls.Count == 0)
            {
                XmlElement backUpDir = help.CreateElement(configItem, "Config");
                backUpDir.SetAttribute("Name", XmlConfigs.PLATFORM_ADDRESS_NAME);
                backUpDir.SetAttribute("Key", XmlConfigs.PLATFORM_ADDRESS_KEY);
                backUpDir.SetAttribute("Value", XmlConfigs.PLATFORM_ADDRESS_VALUE);
                backUpDir.SetAttribute(XmlConfigs.CONFIG_DEFAULT, XmlConfigs.PLATFORM_ADDRESS_VALUE);
                backUpDir.SetAttribute("Path", XmlConfigs.PLATFORM_ADDRESS_VALUE);
            }

            xmls = configItem.SelectNodes(string.Format("Config[@Key='{0}']", XmlConfigs.PRICE_ONLINE_ADDRESS));
            if (xmls.Count == 0)
            {
                XmlElement SQLServer = help.CreateElement(configItem, "Config");
                SQLServer.SetAttribute("Name", XmlConfigs.PRICE_ONLINE_ADDRESS_NAME);
                SQLServer.SetAttribute("Key", XmlConfigs.PRICE_ONLINE_ADDRESS);
                SQLServer.SetAttribute("Value", XmlConfigs.PRICE_ONLINE_ADDRESS_VALUE);
                SQLServer.SetAttribute(XmlConfigs.CONFIG_DEFAULT, XmlConfigs.PRICE_ONLINE_ADDRESS_VALUE);
                SQLServer.SetAttribute("Path", XmlConfigs.PRICE_ONLINE_ADDRESS_VALUE);
            }

            // The platform address is also added under the platform config node, using its own
            // query format string, so the same key can exist in two places in the file.
            XmlElement platformItem = (XmlElement)help.GetNode(XmlConfigs.PLATFORM_CONFIG_NODE_PATH);
            xmls = platformItem.SelectNodes(string.Format(XmlConfigs.PLATFORM_CONFIG_QUERY, XmlConfigs.PLATFORM_ADDRESS_KEY));
            if (xmls.Count == 0)
            {
                XmlElement platformAddress = help.CreateElement(platformItem, "Config");
                platformAddress.SetAttribute("Name", XmlConfigs.PLATFORM_ADDRESS_NAME);
                platformAddress.SetAttribute("Key", XmlConfigs.PLATFORM_ADDRESS_KEY);
                platformAddress.SetAttribute("Value", XmlConfigs.PLATFORM_ADDRESS_VALUE);
                platformAddress.SetAttribute(XmlConfigs.CONFIG_DEFAULT, XmlConfigs.PLATFORM_ADDRESS_VALUE);
                platformAddress.SetAttribute("Path", XmlConfigs.PLATFORM_ADDRESS_VALUE);
            }

            XmlElement dataBaseItem = (XmlElement)help.GetNode(XmlConfigs.PLATFORM_DATABASE_NODE_PATH);
            // Database entries are matched by the database name through the query format; a newly
            // created entry gets only a Name attribute.
            xmls = dataBaseItem.SelectNodes(string.Format(XmlConfigs.PLATFORM_DATABASE_QUERY, XmlConfigs.PLATFORM_DATABASE_NAME));
            if (xmls.Count == 0)
            {
                XmlElement dataBase = help.CreateElement(dataBaseItem, XmlConfigs.PLATFORM_DATABASE_NODE);
                dataBase.SetAttribute("Name", XmlConfigs.PLATFORM_DATABASE_NAME);
            }

            // Called once after all edits, so an exception in any earlier step skips the save.
            help.save(false);
            help = null;
        }
    }
}
