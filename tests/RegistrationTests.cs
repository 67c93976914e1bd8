/*
 * Tests how add-in classes are registered with the host through the Windows registry. Registration
 * reads each class's Addin attribute, writes a machine key that describes the add-in, and writes a
 * per-user startup key. Unregistration removes both keys. Each test builds its key paths from a
 * fresh GUID, so leftover keys from other runs cannot collide. The tests write to
 * HKEY_LOCAL_MACHINE, which normally needs an elevated process.
 */
using System;
using Melradex.Software.Shared.Cad.Addin.SolidWorks;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework;
using Microsoft.Win32;
using Xunit;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    public class RegistrationTests
    {
        /// <summary>
        /// Abstract because the tests only pass the type to registration and never create an
        /// instance.
        /// </summary>
        [Addin(Title = "Tester", Description = "Registers itself", LoadAtStartup = true, SolidWorksVersion = 2016)]
        public abstract class VersionedAddin : SolidWorksAddin { }

        [Addin(Title = "Plain", Description = "Any host version")]
        public abstract class PlainAddin : SolidWorksAddin { }

        /// <summary>
        /// Has no Addin attribute, so it serves as the class that registration must refuse.
        /// </summary>
        public abstract class UnmarkedAddin : SolidWorksAddin { }

        [Fact]
        public void RegisterWritesTheHostKeysAndUnregisterRemovesThem()
        {
            string guid = Guid.NewGuid().ToString();
            // A SolidWorksVersion of 2016 puts the machine key under "SolidWorks 2016". The
            // per-user startup key carries no version in its path.
            string machineKey = @"SOFTWARE\SolidWorks\SolidWorks 2016\AddIns\{" + guid + "}";
            string userKey = @"Software\SolidWorks\AddInsStartup\{" + guid + "}";

            SolidWorksAddin.RegisterForSolidWorks(typeof(VersionedAddin), guid);

            using (RegistryKey machine = Registry.LocalMachine.OpenSubKey(machineKey))
            {
                // The machine key's default value is expected to be 0. The title has the host year
                // appended, so "Tester" becomes "Tester 2016".
                Assert.Equal(0, machine.GetValue(null));
                Assert.Equal("Registers itself", machine.GetValue("Description"));
                Assert.Equal("Tester 2016", machine.GetValue("Title"));
            }
            using (RegistryKey user = Registry.CurrentUser.OpenSubKey(userKey))
            {
                // LoadAtStartup = true shows up as 1 in the startup key's default value. The plain
                // add-in below, which does not set it, expects 0.
                Assert.Equal(1, user.GetValue(null));
                Assert.Equal("Tester", user.GetValue("Title"));
            }

            SolidWorksAddin.UnregisterForSolidWorks(typeof(VersionedAddin), guid);

            // Both keys must be gone after unregistering, not only emptied of their values.
            Assert.Null(Registry.LocalMachine.OpenSubKey(machineKey));
            Assert.Null(Registry.CurrentUser.OpenSubKey(userKey));
            // A second unregistration finds no keys and passes silently.
            SolidWorksAddin.UnregisterForSolidWorks(typeof(VersionedAddin), guid);
        }

        [Fact]
        public void WithoutHostVersionTheGenericKeyIsUsedAndStartupIsOff()
        {
            string guid = Guid.NewGuid().ToString();
            SolidWorksAddin.RegisterForSolidWorks(typeof(PlainAddin), guid);

            // Without a host version, the machine key sits directly under
            // SOFTWARE\SolidWorks\AddIns, and the title has nothing appended.
            using (RegistryKey machine = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\SolidWorks\AddIns\{" + guid + "}"))
                Assert.Equal("Plain", machine.GetValue("Title"));
            using (RegistryKey user = Registry.CurrentUser.OpenSubKey(@"Software\SolidWorks\AddInsStartup\{" + guid + "}"))
                Assert.Equal(0, user.GetValue(null));

            SolidWorksAddin.UnregisterForSolidWorks(typeof(PlainAddin), guid);
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\SolidWorks\AddIns\{" + guid + "}"));

            // With the machine key already gone, the startup key is still removed.
            SolidWorksAddin.RegisterForSolidWorks(typeof(PlainAddin), guid);
            // The machine key is deleted by hand here, so the following unregistration has to
            // remove the startup key on its own.
            Registry.LocalMachine.DeleteSubKey(@"SOFTWARE\SolidWorks\AddIns\{" + guid + "}");
            SolidWorksAddin.UnregisterForSolidWorks(typeof(PlainAddin), guid);
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\SolidWorks\AddInsStartup\{" + guid + "}"));
        }

        [Fact]
        public void AClassWithoutAddinAttributeIsRefused()
        {
            string guid = Guid.NewGuid().ToString();
            // Assert.Throws matches the exact type, so the refusal must be a plain Exception and
            // not a subclass. Only the registration message is checked.
            Exception register = Assert.Throws<Exception>(() => SolidWorksAddin.RegisterForSolidWorks(typeof(UnmarkedAddin), guid));
            Assert.Equal("No AddIn attribute defined", register.Message);
            Assert.Throws<Exception>(() => SolidWorksAddin.UnregisterForSolidWorks(typeof(UnmarkedAddin), guid));
        }
    }
}
