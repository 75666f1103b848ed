/*
 * Tests task rules directly, without a host. A StopProcess task with chosen property choices and
 * additional data must come back the same through Serialize and CreateTask(XElement), also under a
 * culture that writes a comma as the decimal separator. A choice with broken XML is dropped while
 * the others still load. A batch given to AddTasksToProcessQueue runs in Sequence order under one
 * history header, which the test polls from HistoryData.Default after pointing WINDOWS_STANDIN_DIR
 * at a temporary folder that holds one file per service.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using PowerTriggersWcf;
using Xunit;

namespace PowerTriggers.Tests
{
    /// <summary>
    /// The rules the service's jobs rest on: how tasks are kept as XML and in which order a batch runs them.
    /// </summary>
    public class TaskRuleTests
    {
        /// <summary>
        /// Single throws unless the task has exactly one property of that name, so every lookup
        /// also asserts that.
        /// </summary>
        private static TaskProperty Property(Task task, TaskPropertyNames name) => task.Properties.Single(p => p.Name == name);

        [Fact]
        public void TaskXmlRoundTripKeepsItsPropertiesAndChoices()
        {
            var task = Task.CreateTask(TaskTypes.StopProcess, "napper", "/opt/napper", "Running", "Tools", 3, true);
            Property(task, TaskPropertyNames.Action).SelectedChoice = TaskPropertyChoiceTypes.Pause;
            // Additional data belongs to a choice, not to the property, so the 1500 is set on the
            // Pause choice separately from selecting it.
            Property(task, TaskPropertyNames.Action).Choices.Single(c => c.ChoiceType == TaskPropertyChoiceTypes.Pause).AdditionalData = 1500;
            Property(task, TaskPropertyNames.AppliesTo).SelectedChoice = TaskPropertyChoiceTypes.SpecifiedUsername;
            // The username and password are kept together as a string array on the
            // SpecifiedUsername choice.
            Property(task, TaskPropertyNames.AppliesTo).Choices.Single(c => c.ChoiceType == TaskPropertyChoiceTypes.SpecifiedUsername).AdditionalData = new[] { "user", "password" };

            // Going through the XML text with ToString and Parse builds the copy from the written
            // form alone, sharing no objects with the original.
            var copy = Task.CreateTask(XElement.Parse(task.Serialize().ToString()));

            Assert.IsType<TaskStopProcess>(copy);
            // Putting the five fields into object arrays compares them in one assert, so Sequence
            // must come back as the int 3.
            Assert.Equal(new object[] { "napper", "/opt/napper", "Running", "Tools", 3 }, new object[] { copy.Description, copy.ID, copy.Status, copy.Category, copy.Sequence });
            var action = Property(copy, TaskPropertyNames.Action);
            Assert.Equal(TaskPropertyChoiceTypes.Pause, action.SelectedChoice);
            Assert.Equal(1500, action.Choices.Single(c => c.ChoiceType == TaskPropertyChoiceTypes.Pause).AdditionalData);
            var appliesTo = Property(copy, TaskPropertyNames.AppliesTo);
            Assert.Equal(TaskPropertyChoiceTypes.SpecifiedUsername, appliesTo.SelectedChoice);
            Assert.Equal(new[] { "user", "password" }, appliesTo.Choices.Single(c => c.ChoiceType == TaskPropertyChoiceTypes.SpecifiedUsername).AdditionalData);
            // The copy also carries this choice's display text.
            Assert.Equal("Specific Username...", appliesTo.Choices.Single(c => c.ChoiceType == TaskPropertyChoiceTypes.SpecifiedUsername).DisplayText);

            // a number reads back the same where the decimal separator is a comma
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE, culture-sensitive formatting writes 1.5 as "1,5", so the assert below
            // passes only if writing and reading agree on the separator.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The value is now a double, so the copy must hold the double 1.5, not just an
                // equal string.
                Property(task, TaskPropertyNames.Action).Choices.Single(c => c.ChoiceType == TaskPropertyChoiceTypes.Pause).AdditionalData = 1.5;
                copy = Task.CreateTask(XElement.Parse(task.Serialize().ToString()));
                Assert.Equal(1.5, Property(copy, TaskPropertyNames.Action).Choices.Single(c => c.ChoiceType == TaskPropertyChoiceTypes.Pause).AdditionalData);
            }
            finally
            {
                // Restoring the culture in finally keeps a failed assert from leaving de-DE on
                // this thread for later tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AMalformedChoiceIsSkipped()
        {
            // A service task's XML holds one Choices element; Single asserts that.
            var xml = Task.CreateTask(TaskTypes.Service, "Spooler", "Spooler", "", "", 0, true).Serialize();
            var choices = xml.Descendants("Choices").Single();
            // The added choice has no DisplayText element, unlike the choices Serialize writes.
            choices.Add(new XElement("Choice", new XElement("ChoiceType", "Hibernate"), new XElement("AdditionalDataType", "None")));
            // Renaming the first choice shows that display text is read from the XML.
            choices.Elements("Choice").First().Element("DisplayText").Value = "Bounce";
            xml.Descendants("SelectedChoice").Single().Value = "Stop";

            var action = Property(Task.CreateTask(xml), TaskPropertyNames.Action);

            // The first choice keeps its edited text, the two others load as written, and the
            // added choice is missing.
            Assert.Equal(new[] { "Bounce", "Start", "Stop" }, action.Choices.Select(c => c.DisplayText));
            // The selected choice is read from its text, "Stop".
            Assert.Equal(TaskPropertyChoiceTypes.Stop, action.SelectedChoice);
        }

        [Fact]
        public void ABatchRunsItsTasksInSequenceOrderUnderOneHeader()
        {
            // The Guid in "N" format has no hyphens, giving each run its own folder.
            var folder = Path.Combine(Path.GetTempPath(), "pt-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("WINDOWS_STANDIN_DIR", folder);
            var tasks = new[] { "C", "A", "B" }.Select((name, i) =>
            {
                // CreateDirectory does nothing if the folder exists, so repeating it for each
                // element is harmless; ToArray makes the lambda run before the batch is queued.
                Directory.CreateDirectory(Path.Combine(folder, "services"));
                // Each service file holds the service's name on one line and its status on the
                // next.
                File.WriteAllLines(Path.Combine(folder, "services", name), new[] { name, "Running" });
                // Sequences map C to 2, A to 0 and B to 1, so Sequence order is A, B, C while
                // array order is C, A, B.
                var task = Task.CreateTask(TaskTypes.Service, name, name, "Running", "", new[] { 2, 0, 1 }[i], true);
                Property(task, TaskPropertyNames.Action).SelectedChoice = TaskPropertyChoiceTypes.Stop;
                return task;
            }).ToArray();
            // The unique folder in the description makes the header lookup match only this batch.
            var description = "Batch " + folder;

            PowerModeChangeProcessor.AddTasksToProcessQueue(PowerModeChangeProcessor.ProcessModes.Test, tasks, description);

            HistoryHeader header = null;
            // Polls up to 100 times every 100 ms, about ten seconds, until this batch's header
            // exists and holds all three details.
            for (int i = 0; i < 100 && (header == null || header.Details.Length < 3); i++)
            {
                Thread.Sleep(100);
                header = HistoryData.Default.History.SingleOrDefault(h => h.Text == description);
            }
            // Each detail quotes the service name, so splitting on the single quote and taking
            // index 1 turns "Service 'A' successfully stopped" into "A".
            Assert.Equal(new[] { "A", "B", "C" }, header.Details.Select(d => d.Text.Split('\'')[1]));
            Directory.Delete(folder, true);
        }
    }
}
