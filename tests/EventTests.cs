/*
 * Checks that notifications raised by the host reach listeners attached to the static events of
 * SolidWorksEvents, DocumentEvents and PartDocumentEvents once the add-in is connected through the
 * ConnectedAddin base. The tests cover plain notifications, prompts whose single answer goes back
 * to the host, pre-notifications where a cancelling listener stops the listeners after it,
 * document events that end with the destroy event, and listeners that throw. Because the events
 * are static, each test records how to detach its listeners, and Dispose runs those records before
 * the base is disposed.
 */
using System;
using System.Collections.Generic;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.StandIn;
using Xunit;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    public class EventTests : ConnectedAddin
    {
        /// <summary>
        /// Undo actions for the static event subscriptions a test makes; they run in Dispose.
        /// </summary>
        private readonly List<Action> _unsubscribe = new List<Action>();
        private readonly List<string> _heard = new List<string>();

        public override void Dispose()
        {
            // Listeners are detached before the base is disposed, so none stays on a static event
            // into the next test.
            _unsubscribe.ForEach(undo => undo());
            base.Dispose();
        }

        [Fact]
        public void TheHostsEventsReachTheListeners()
        {
            HostDocument drawing = Host.NewDocument(swDocumentTypes_e.swDocDRAWING, "Sheet");
            Assert.True(Connect("Run"));
            SolidWorksEvents.FileOpenNotify2 opened = document => _heard.Add("opened " + document.GetTitle());
            // The document type is printed by its enum name, hence swDocASSEMBLY in the expected
            // list.
            SolidWorksEvents.FileNewNotify2 created = (document, type, template) => _heard.Add("new " + document.GetTitle() + " " + type);
            SolidWorksEvents.DocumentLoadNotify loaded = (title, path) => _heard.Add("loaded " + title + " " + path);
            DocumentEvents.ActiveConfigChangeNotify configuration = document => _heard.Add("configuration " + document.GetTitle());
            SolidWorksEvents.FileOpenNotify2EventHandler += opened;
            SolidWorksEvents.FileNewNotify2EventHandler += created;
            SolidWorksEvents.DocumentLoadNotifyEventHandler += loaded;
            DocumentEvents.ActiveConfigChangeNotifyEventHandler += configuration;
            _unsubscribe.Add(() =>
            {
                SolidWorksEvents.FileOpenNotify2EventHandler -= opened;
                SolidWorksEvents.FileNewNotify2EventHandler -= created;
                SolidWorksEvents.DocumentLoadNotifyEventHandler -= loaded;
                DocumentEvents.ActiveConfigChangeNotifyEventHandler -= configuration;
            });

            Open("events.sldprt");
            HostDocument assembly = Host.NewDocument(swDocumentTypes_e.swDocASSEMBLY, "Frame");
            // A plain notification gives 0 back to the host.
            Assert.Equal(0, Host.Fire("DocumentLoadNotify", "Frame", "frame.sldasm"));
            // The drawing was open before the add-in connected; the assembly was created after.
            drawing.Fire("ActiveConfigChangeNotify");
            assembly.Fire("ActiveConfigChangeNotify");

            // Each listener heard its event once, in firing order.
            Assert.Equal(new[] { "opened events.sldprt", "new Frame swDocASSEMBLY", "loaded Frame frame.sldasm", "configuration Sheet", "configuration Frame" }, _heard);
        }

        [Fact]
        public void APromptTakesOneListenerWhoseReplyGoesToTheHost()
        {
            Assert.True(Connect("Run"));
            // Answers by writing a name built from the prompt kind and the suggested name.
            SolidWorksEvents.PromptForFilenameNotify reply = (FileDialogPrompt prompt, string suggested, swDocumentTypes_e type, swPrompForFilenameCause_e cause, ref string fileName, ref bool cancelled) => fileName = prompt + " " + suggested;
            SolidWorksEvents.PromptForFilenameNotify cancel = (FileDialogPrompt prompt, string suggested, swDocumentTypes_e type, swPrompForFilenameCause_e cause, ref string fileName, ref bool cancelled) => cancelled = true;
            SolidWorksEvents.PromptForMultipleFileNamesNotify replies = (FileDialogPrompt prompt, string[] suggested, swDocumentTypes_e[] types, swPrompForFilenameCause_e cause, ref string[] fileNames, ref bool cancelled) => fileNames = new[] { suggested[1], suggested[0] };
            SolidWorksEvents.PromptForFilenameNotifyEventHandler += reply;
            SolidWorksEvents.PromptForMultipleFileNamesNotifyEventHandler += replies;
            _unsubscribe.Add(() => SolidWorksEvents.PromptForFilenameNotifyEventHandler -= reply);
            _unsubscribe.Add(() => SolidWorksEvents.PromptForMultipleFileNamesNotifyEventHandler -= replies);

            // With one listener, the host gets 1 back and keeps the name the listener wrote;
            // prompt 1 prints as Open.
            Assert.Equal(1, Host.Fire("PromptForFilenameNotify", 1, "a.sldprt", 1, 0));
            Assert.Equal("Open a.sldprt", Host.PromptFilename);
            // The multiple-name listener hands the suggested names back in reverse order.
            Assert.Equal(1, Host.Fire("PromptForMultipleFileNamesNotify", 0, new[] { "a", "b" }, new[] { swDocumentTypes_e.swDocPART, swDocumentTypes_e.swDocPART }, 0));
            Assert.Equal(new[] { "b", "a" }, Host.MultipleFilenamesPrompt);

            SolidWorksEvents.PromptForFilenameNotifyEventHandler += cancel;
            _unsubscribe.Add(() => SolidWorksEvents.PromptForFilenameNotifyEventHandler -= cancel);
            int answer = -1;
            // With two listeners on a prompt that takes one answer, a message box names the event,
            // the host gets 0, and its stored name is unchanged.
            Assert.Equal(new[] { "More than one event listener for PromptForFilenameNotify" }, MessageBoxes.Capture(() => answer = Host.Fire("PromptForFilenameNotify", 0, "b.sldprt", 1, 0)));
            Assert.Equal(0, answer);
            Assert.Equal("Open a.sldprt", Host.PromptFilename);
            // Left with only the cancelling listener, the host gets 1 again but keeps the earlier
            // name, since this listener writes none.
            SolidWorksEvents.PromptForFilenameNotifyEventHandler -= reply;
            Assert.Equal(1, Host.Fire("PromptForFilenameNotify", 0, "c.sldprt", 1, 0));
            Assert.Equal("Open a.sldprt", Host.PromptFilename);
        }

        [Fact]
        public void ACancellingListenerStopsTheChain()
        {
            Assert.True(Connect("Run"));
            // Attached before later, so cancelling here stops later from running; the expected
            // list has no later entry.
            SolidWorksEvents.FileOpenPreNotify refuse = (string fileName, ref bool cancelled) => { _heard.Add("refuse"); cancelled = true; };
            SolidWorksEvents.FileOpenPreNotify later = (string fileName, ref bool cancelled) => _heard.Add("later");
            SolidWorksEvents.ReferenceNotFoundNotify propose = (string missing, ref string reference, ref bool cancelled) => reference = missing + ".new";
            SolidWorksEvents.ReferenceNotFoundNotify check = (string missing, ref string reference, ref bool cancelled) => _heard.Add("saw " + reference);
            // Cancels new drawings only; a new part goes through.
            SolidWorksEvents.FileNewPreNotify noNew = (swDocumentTypes_e type, string template, ref bool cancelled) => cancelled = type == swDocumentTypes_e.swDocDRAWING;
            SolidWorksEvents.FileOpenPreNotifyEventHandler += refuse;
            SolidWorksEvents.FileOpenPreNotifyEventHandler += later;
            SolidWorksEvents.FileNewPreNotifyEventHandler += noNew;
            SolidWorksEvents.ReferenceNotFoundNotifyEventHandler += propose;
            SolidWorksEvents.ReferenceNotFoundNotifyEventHandler += check;
            _unsubscribe.Add(() =>
            {
                SolidWorksEvents.FileOpenPreNotifyEventHandler -= refuse;
                SolidWorksEvents.FileOpenPreNotifyEventHandler -= later;
                SolidWorksEvents.FileNewPreNotifyEventHandler -= noNew;
                SolidWorksEvents.ReferenceNotFoundNotifyEventHandler -= propose;
                SolidWorksEvents.ReferenceNotFoundNotifyEventHandler -= check;
            });

            // A cancelled open yields no document and adds none to the host.
            Assert.Null(Open("refused.sldprt"));
            Assert.Empty(Host.Documents);
            Assert.Null(Host.NewDocument(swDocumentTypes_e.swDocDRAWING, "Refused"));
            Assert.NotNull(Host.NewDocument(swDocumentTypes_e.swDocPART, "Allowed"));
            // The proposed path passes along the chain: check sees the value propose wrote, and
            // the host ends up with it.
            Assert.Equal(1, Host.Fire("ReferenceNotFoundNotify", "gone.sldprt"));

            Assert.Equal(new[] { "refuse", "saw gone.sldprt.new" }, _heard);
            Assert.Equal("gone.sldprt.new", Host.MissingReferencePathName);
        }

        [Fact]
        public void ADocumentsEventsEndWithItsDestroyEvent()
        {
            Assert.True(Connect("Run"));
            HostDocument part = Open("destroyed.sldprt");
            // Cancels only the first save, because after its first entry the list holds exactly
            // one item.
            DocumentEvents.FileSaveNotify saving = (ModelDoc2 document, string fileName, ref bool cancelled) => { _heard.Add("save " + fileName.EndsWith("destroyed.sldprt")); cancelled = _heard.Count == 1; };
            DocumentEvents.FileSavePostCancelNotify cancelledSave = document => _heard.Add("save cancelled");
            DocumentEvents.FileSavePostNotify saved = (document, type, fileName) => _heard.Add("saved " + type);
            DocumentEvents.DestroyNotify2 destroyed = (document, type) => _heard.Add("destroyed " + document.GetTitle());
            PartDocumentEvents.ActiveDisplayStateChangePreNotify display = document => _heard.Add("display " + ((ModelDoc2)document).GetTitle());
            SolidWorksEvents.OnIdleNotify idle = () => { throw new InvalidOperationException("listener failed"); };
            DocumentEvents.FileSaveNotifyEventHandler += saving;
            DocumentEvents.FileSavePostCancelNotifyEventHandler += cancelledSave;
            DocumentEvents.FileSavePostNotifyEventHandler += saved;
            DocumentEvents.DestroyNotify2EventHandler += destroyed;
            PartDocumentEvents.ActiveDisplayStateChangePreNotifyEventHandler += display;
            _unsubscribe.Add(() =>
            {
                DocumentEvents.FileSaveNotifyEventHandler -= saving;
                DocumentEvents.FileSavePostCancelNotifyEventHandler -= cancelledSave;
                DocumentEvents.FileSavePostNotifyEventHandler -= saved;
                DocumentEvents.DestroyNotify2EventHandler -= destroyed;
                PartDocumentEvents.ActiveDisplayStateChangePreNotifyEventHandler -= display;
            });

            int errors = 0, warnings = 0;
            // The first save is cancelled, so Save3 reports false and the post-cancel listener is
            // called; the second save goes through.
            Assert.False(part.Save3(0, ref errors, ref warnings));
            Assert.True(part.Save3(0, ref errors, ref warnings));
            part.Fire("ActiveDisplayStateChangePreNotify");
            // Closing fires the destroy event; the two events fired on the part afterwards reach
            // no listener.
            Host.CloseDoc(part.PathName);
            part.Fire("FileSaveNotify", "after");
            part.Fire("ActiveDisplayStateChangePreNotify");
            // A failing listener is reported and the host still gets 0.
            SolidWorksEvents.OnIdleNotifyEventHandler += idle;
            _unsubscribe.Add(() => SolidWorksEvents.OnIdleNotifyEventHandler -= idle);
            // The message reported is the exception's own text.
            Assert.Equal(new[] { "listener failed" }, MessageBoxes.Capture(() => Assert.Equal(0, Host.Fire("OnIdleNotify"))));

            // In order: the cancelled save, its cancel notice, the second save before and after,
            // the display change, then destroy as the last entry.
            Assert.Equal(new[] { "save True", "save cancelled", "save True", "saved swFileSave", "display destroyed.sldprt", "destroyed destroyed.sldprt" }, _heard);
        }
    }
}
