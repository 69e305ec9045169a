/*
 * These tests run the startsvc and stopsvc tasks inside real NAnt builds against the file-backed
 * service stub, then check the service file's text and the build log. Each test first gets a fresh
 * services folder named by SERVICES_DIR, with the files it needs written into it. Build loads the
 * task assembly the way a user's build file does, runs one target and keeps the logger's text in
 * _log. The asserts read both the return value and _log.
 */
using System;
using System.IO;
using System.Xml;
using NAnt.Core;
using Xunit;

// SERVICES_DIR is one value for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalveVo.ExtendedServiceController.Tasks.Tests
{
    public class ServiceTaskTests
    {
        /// <summary>
        /// The same temp path is used by every test, so the constructor clears it before each one.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "services");
        private string _log;

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with an empty folder. The
        /// web01 subfolder is the machine web01 in the stub, and the folder itself is the local
        /// machine ".".
        /// </summary>
        public ServiceTaskTests()
        {
            if (Directory.Exists(_dir))
            {
                Directory.Delete(_dir, true);
            }
            Directory.CreateDirectory(Path.Combine(_dir, "web01"));
            Environment.SetEnvironmentVariable("SERVICES_DIR", _dir);
        }

        /// <summary>
        /// A name such as web01/Spooler puts the service in the web01 machine folder.
        /// </summary>
        private void Service(string name, string status)
        {
            File.WriteAllText(Path.Combine(_dir, name), status);
        }

        private string Status(string name)
        {
            return File.ReadAllText(Path.Combine(_dir, name));
        }

        // Runs the tasks in a build file that loads them as a user's does.
        private bool Build(string tasks)
        {
            var config = new XmlDocument();
            config.LoadXml(File.ReadAllText("NAnt.exe.config").Replace("lib/mono/4.0", "lib/mono/4.5"));
            var build = new XmlDocument();
            // Target t is the default, so Run executes the given tasks after loadtasks has loaded
            // the task assembly.
            build.LoadXml("<project default='t'><loadtasks assembly='RalveVo.ExtendedServiceController.Tasks.dll'/><target name='t'>" + tasks + "</target></project>");
            var project = new Project(build, Level.Info, 0, config.SelectSingleNode("configuration/nant"));
            var log = new StringWriter();
            // Messages at Info and above go into the StringWriter. Because _log is read after Run
            // returns, it also holds the error text of a failed build, and the asserts pass it as
            // their message.
            project.AttachBuildListeners(new BuildListenerCollection { new DefaultLogger { OutputWriter = log, Threshold = Level.Info } });
            var succeeded = project.Run();
            _log = log.ToString();
            return succeeded;
        }

        [Fact]
        public void StartsAStoppedServiceOnThisMachine()
        {
            Service("Spooler", "Stopped");
            Assert.True(Build("<startsvc servicename='Spooler' timeout='1000'/>"), _log);
            Assert.Equal("Running", Status("Spooler"));
            Assert.Contains("Service started.", _log);
        }

        [Theory]
        [InlineData("Running")]
        [InlineData("Paused")]
        public void StopsAServiceThatIsNotStopped(string status)
        {
            Service("Spooler", status);
            Assert.True(Build("<stopsvc servicename='Spooler' machinename='.' timeout='1000'/>"), _log);
            Assert.Equal("Stopped", Status("Spooler"));
            Assert.Contains("Service stopped.", _log);
        }

        [Fact]
        public void ServiceIsFoundByNameInAnyCase()
        {
            Service("Spooler", "Stopped");
            // The stub keeps the file name's case, so this assert holds only if the lookup ignores
            // case.
            Assert.True(Helper.DoesServiceExist("spooler", "."));
            Assert.False(Helper.DoesServiceExist("Missing", "."));
            Assert.True(Build("<startsvc servicename='SPOOLER' timeout='1000'/>"), _log);
            Assert.Equal("Running", Status("Spooler"));
        }

        [Fact]
        public void ServiceAlreadyInTheWantedStateIsOnlyLogged()
        {
            // Each service is named after its state, so the log line from each task can be checked
            // on its own.
            Service("Running", "Running");
            Service("Stopped", "Stopped");
            Assert.True(Build("<startsvc servicename='Running' timeout='1000'/><stopsvc servicename='Stopped' timeout='1000'/>"), _log);
            Assert.Contains("Service already running.", _log);
            Assert.Contains("Service already stopped.", _log);
        }

        [Theory]
        [InlineData("startsvc", "StartPending")]
        [InlineData("stopsvc", "StopPending")]
        public void PendingChangeIsOnlyWaitedForUntilTheTimeout(string task, string status)
        {
            Service("Spooler", status);
            // The file keeps its pending word, so the service never reaches the wanted state. With
            // a timeout of 300 ms, the stub's WaitForStatus stops polling and throws. The final
            // assert shows that the task neither started nor stopped the service.
            Assert.False(Build("<" + task + " servicename='Spooler' timeout='300'/>"));
            Assert.Contains("Time out has expired", _log);
            Assert.Equal(status, Status("Spooler"));
        }

        [Theory]
        [InlineData("startsvc")]
        [InlineData("stopsvc")]
        public void MissingServiceFailsTheBuildUnlessAllowed(string task)
        {
            // The default build fails with the "!" message. The second build replaces _log, and
            // with failifdoesnotexist false it succeeds and logs the "." message instead.
            Assert.False(Build("<" + task + " servicename='Missing' timeout='1000'/>"));
            Assert.Contains("Service does not exist!", _log);
            Assert.True(Build("<" + task + " servicename='Missing' timeout='1000' failifdoesnotexist='false'/>"), _log);
            Assert.Contains("Service does not exist.", _log);
        }

        [Fact]
        public void MachineNameNamesAnotherMachine()
        {
            Service("web01/Spooler", "Stopped");
            Assert.True(Build("<startsvc servicename='Spooler' machinename='web01' timeout='1000'/>"), _log);
            Assert.Equal("Running", Status("web01/Spooler"));
        }

        [Theory]
        [InlineData("<startsvc timeout='1000'/>", "'servicename' is a required attribute")]
        [InlineData("<startsvc servicename='' timeout='1000'/>", "attribute 'servicename'")]
        [InlineData("<startsvc servicename='Spooler'/>", "'timeout' is a required attribute")]
        [InlineData("<startsvc servicename='Spooler' machinename='' timeout='1000'/>", "attribute 'machinename'")]
        public void NAntRejectsMissingOrEmptyAttributes(string task, string error)
        {
            // Each case must fail before any service is touched, with NAnt's message naming the
            // missing or empty attribute.
            Assert.False(Build(task));
            Assert.Contains(error, _log);
        }
    }
}
