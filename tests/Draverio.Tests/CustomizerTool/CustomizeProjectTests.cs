/*
 * Tests CustomizeProject against a throwaway copy of the XML lists: each test gets its own temp
 * folder, which the constructor fills and hands to the project and Dispose deletes. Customize is
 * checked to remove and rename devices in every list that names them, to mark removed modules and
 * plugins unused, and to start each run from the backup it keeps under Origin. Save and Load
 * round-trip the edit lists, Reset puts the data files back, and DeleteOrigin drops the backup,
 * after which Reset fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CustomizerTool;
using Xunit;

namespace Draverio.Tests.CustomizerTool
{
    public class CustomizeProjectTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so the GUID gives each test its
        /// own folder and no test sees another's edits.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "customize-" + Guid.NewGuid().ToString("N"));
        private readonly CustomizeProject core;

        /// <summary>
        /// K1S is nested inside K1, and K2 carries a HoldingCapability also named K2, so the tests
        /// can show that removing a parent takes its child with it and that only Device names get
        /// renamed; Create runs only after every list is written and XmlsPath is set.
        /// </summary>
        public CustomizeProjectTests()
        {
            // A small copy of the program's Xmls/ lists, in the form its readers take.
            Write("Devices.xml", "<Devices><Series Name=\"PLC\"><Device Name=\"K1\" Code=\"1\"><Device Name=\"K1S\" Code=\"2\"/></Device><Device Name=\"K2\" Code=\"3\"><HoldingCapability Name=\"K2\"/></Device></Series></Devices>");
            // Default/Devices.xml sits in a subfolder, and the tests expect Customize to edit it
            // as well as the top-level list.
            Write("Default/Devices.xml", "<Devices><Series Name=\"PLC\"><Device Name=\"K1\" Code=\"1\"/><Device Name=\"K2\" Code=\"3\"/></Series></Devices>");
            Write("Devices_Order.xml", "<Devices><Device>K2</Device><Device>K1</Device></Devices>");
            Write("Cpus.xml", "<Cpus><Cpu Name=\"C\"><Devices><Device>K1</Device><Device>K2</Device></Devices></Cpu></Cpus>");
            // Core.xml refers to devices in two ways, by a Name attribute under ExpansionModules
            // and ModDevices and by element text under PlcDevices, so renames have to handle both.
            Write("Core.xml", "<Core><ExpansionModules><Device Type=\"A\" Name=\"M1\"/><Device Type=\"B\" Name=\"M2\"/>" +
                "<InPlcDevice><PlcDevices><Device>K2</Device></PlcDevices><ModDevices><Device Type=\"A\" Name=\"M1\"/></ModDevices></InPlcDevice></ExpansionModules>" +
                "<Plugins><Plugin Type=\"P\" Name=\"P1\"/></Plugins></Core>");
            Write("Modules_Order.xml", "<Modules><Module>M1</Module><Module>M2</Module></Modules>");
            Write("Plugins_Order.xml", "<Plugins><Plugin>P1</Plugin></Plugins>");
            core = new CustomizeProject() { XmlsPath = dir };
            core.Create();
        }

        public void Dispose()
        {
            // The recursive delete also takes the Default subfolder and any Origin backup made
            // during the test.
            Directory.Delete(dir, true);
        }

        private void Write(string name, string text)
        {
            // The parent folder is created first because names such as Default/Devices.xml point
            // below dir.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, name)));
            File.WriteAllText(Path.Combine(dir, name), text);
        }

        private XElement Read(string name)
        {
            return XDocument.Load(Path.Combine(dir, name)).Root;
        }

        private string[] Snapshot()
        {
            // File texts are compared in path order; paths containing Origin are left out because
            // Customize adds that backup, and the tests compare only the working files.
            return Directory.GetFiles(dir, "*.xml", SearchOption.AllDirectories).Where(f => !f.Contains("Origin")).OrderBy(f => f).Select(File.ReadAllText).ToArray();
        }

        private void RemoveK1RenameK2()
        {
            // Removing K1 also has to drop its nested K1S, and the K2 to X2 rename has to reach
            // Devices, Default/Devices, Devices_Order, Cpus and Core.
            core.Device_Removes.Add(new DeviceRemove() { OldName = "K1" });
            core.Device_Replaces.Add(new DeviceReplace() { OldName = "K2", NewName = "X2" });
        }

        [Fact]
        public void SavedProjectReopensWithItsLists()
        {
            RemoveK1RenameK2();
            core.Module_Removes.Add(new ModuleRemove() { OldName = "M1" });
            core.Plugin_Replaces.Add(new PluginReplace() { OldName = "P1", NewName = "Q1" });
            string file = Path.Combine(dir, "project.xml");
            core.Save(file);

            CustomizeProject opened = new CustomizeProject();
            // A fresh instance is filled from the saved file alone; Module_Replaces, which was
            // never filled, comes back empty rather than null.
            opened.Load(file);
            Assert.Equal("K1", opened.Device_Removes.Single().OldName);
            Assert.Equal("X2", opened.Device_Replaces.Single(r => r.OldName == "K2").NewName);
            Assert.Equal("M1", opened.Module_Removes.Single().OldName);
            Assert.Empty(opened.Module_Replaces);
            Assert.Equal("Q1", opened.Plugin_Replaces.Single(r => r.OldName == "P1").NewName);

            // Create empties the loaded edit lists, so calling it after Load throws away what was
            // loaded.
            opened.Create();
            Assert.Empty(opened.Device_Removes);
        }

        [Fact]
        public void GenerateRemovesOneDeviceAndRenamesAnotherEverywhere()
        {
            RemoveK1RenameK2();
            core.Customize();

            // K1 and its child K1S are both gone, leaving only X2.
            Assert.Equal(new[] { "X2" }, Read("Devices.xml").Descendants("Device").Select(d => (string)d.Attribute("Name")));
            // The HoldingCapability attribute named K2 is kept, because only Device elements are
            // renamed.
            Assert.Equal("K2", (string)Read("Devices.xml").Descendants("HoldingCapability").Single().Attribute("Name"));
            Assert.Equal(new[] { "X2" }, Read("Default/Devices.xml").Descendants("Device").Select(d => (string)d.Attribute("Name")));
            Assert.Equal(new[] { "X2" }, Read("Devices_Order.xml").Elements().Select(d => d.Value));
            // references are renamed; a removed device's reference is left for the program to skip
            Assert.Equal(new[] { "K1", "X2" }, Read("Cpus.xml").Descendants("Device").Select(d => d.Value));
            // The text reference under PlcDevices in Core.xml is renamed as well.
            Assert.Equal("X2", Read("Core.xml").Descendants("PlcDevices").Single().Value);
        }

        [Fact]
        public void GenerateMarksRemovedModulesAndPluginsUnusedAndRenamesThem()
        {
            // M2 is the last Device under ExpansionModules; removed modules and plugins stay in
            // Core.xml with IsUsed set to False, while their order lists drop them.
            core.Module_Removes.Add(new ModuleRemove() { OldName = "M2" });
            core.Module_Replaces.Add(new ModuleReplace() { OldName = "M1", NewName = "N1" });
            core.Plugin_Removes.Add(new PluginRemove() { OldName = "P1" });
            core.Customize();

            XElement modules = Read("Core.xml").Element("ExpansionModules");
            Assert.Equal("N1", (string)modules.Elements("Device").First().Attribute("Name"));
            Assert.Equal("False", (string)modules.Elements("Device").Last().Attribute("IsUsed"));
            // M1's rename reaches both the module list and the ModDevices reference inside
            // InPlcDevice.
            Assert.Equal("N1", (string)modules.Descendants("ModDevices").Elements().Single().Attribute("Name"));
            Assert.Equal("False", (string)Read("Core.xml").Element("Plugins").Element("Plugin").Attribute("IsUsed"));
            Assert.Equal(new[] { "N1" }, Read("Modules_Order.xml").Elements().Select(m => m.Value));
            // With P1 removed, Plugins_Order has no entries left.
            Assert.Empty(Read("Plugins_Order.xml").Elements());
        }

        [Fact]
        public void GenerateAgainStartsFromTheOriginal()
        {
            RemoveK1RenameK2();
            core.Customize();
            core.Device_Removes.Clear();
            core.Customize();

            // K1 and K1S come back although the first run deleted them, so the second Customize
            // started from the Origin copy rather than the edited files and applied only the
            // rename again.
            Assert.Equal(new[] { "K1", "K1S", "X2" }, Read("Devices.xml").Descendants("Device").Select(d => (string)d.Attribute("Name")));
        }

        [Fact]
        public void GenerateNamingAnUnknownDeviceChangesNothing()
        {
            // This snapshot is taken before any Customize, when no Origin backup exists yet.
            string[] before = Snapshot();
            core.Device_Removes.Add(new DeviceRemove() { OldName = "Z9" });
            // Renaming an unknown Z8 to an existing name must not touch K1 either.
            core.Device_Replaces.Add(new DeviceReplace() { OldName = "Z8", NewName = "K1" });
            core.Customize();

            // Names that match nothing leave every working file identical as text, not merely
            // equal as XML.
            Assert.Equal(before, Snapshot());
        }

        [Fact]
        public void ResetRestoresTheDataFiles()
        {
            string[] before = Snapshot();
            RemoveK1RenameK2();
            core.Customize();
            // The mismatch shows that Customize changed something, so the Equal after Reset proves
            // that Reset restored it.
            Assert.NotEqual(before, Snapshot());

            core.Reset();
            Assert.Equal(before, Snapshot());
        }

        [Fact]
        public void DeleteOriginRemovesTheBackup()
        {
            RemoveK1RenameK2();
            core.Customize();
            // Customize keeps its backup under Origin with the same file names.
            Assert.True(File.Exists(Path.Combine(dir, "Origin", "Devices.xml")));

            core.DeleteOrigin();
            Assert.False(Directory.Exists(Path.Combine(dir, "Origin")));
            // The customized files stay as they are after the backup is gone.
            Assert.Equal(new[] { "X2" }, Read("Devices_Order.xml").Elements().Select(d => d.Value));
            // With no backup left, Reset fails with an IOException or a subclass of it.
            Assert.ThrowsAny<IOException>(() => core.Reset());
        }
    }
}
