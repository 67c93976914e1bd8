using System;
using System.Linq;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.AttributeFramework;
using SolidWorks.Interop.sldworks;
using SolidWorks.StandIn;
using Xunit;
using Attribute = SolidWorks.Interop.sldworks.Attribute;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    public class AttributeTests : ConnectedAddin
    {
        /// <summary>
        /// A second definition with one string parameter, Text. Add exposes the protected
        /// AddParameter so a test can try to add a parameter after construction, and CreateInstance
        /// reuses NoteInstance for the tag attributes.
        /// </summary>
        public class TagDefinition : AttributeDefinition
        {
            public TagDefinition(AttributeManager manager) : base("Tag", manager) { }
            public override void DefineParameters() { AddParameter(new StringAttributeParameter("Text")); }
            public override AttributeInstance CreateInstance(Attribute attribute, ModelDoc2 modelDocument, Feature feature) { return new NoteInstance(attribute, modelDocument, feature, this); }
            public void Add(AttributeParameter parameter) { AddParameter(parameter); }
        }

        [Fact]
        public void AnAttributeIsAttachedFoundReadWrittenHiddenAndDeleted()
        {
            Assert.True(Connect("Run"));
            HostDocument part = Open("attributes.sldprt");

            // A fresh attachment reads the definition's defaults: Count 3, Length 1.5 and an empty
            // Text.
            NoteInstance note = (NoteInstance)Addin.Notes.AttachToDocument(part);
            Assert.Equal(3, note.Count);
            Assert.Equal(1.5, note.Length);
            Assert.Equal("", note.Text);
            note.Text = "first";
            note.Count = 7;
            note.Length = 2.25;
            note.Direction = new[] { 1.0, 2.0, 3.0 };
            // A second attachment makes Attribute2 after Attribute1, so index 1 in the feature
            // list, after Origin, is the first attribute.
            Addin.Notes.AttachToDocument(part);

            HostFeature feature = part.Features[1];
            Assert.Equal(new[] { "Origin", "Attribute1", "Attribute2" }, part.Features.Select(f => f.Name));
            Assert.Equal("Attribute", feature.TypeName);
            Assert.True(feature.Hidden);

            // The first instance found is the earlier one, Attribute1, and its values show that
            // each property setter was written to the attribute.
            NoteInstance found = (NoteInstance)Addin.Notes.FindFirstDocumentInstance(part);
            Assert.Equal(new object[] { "first", 7, 2.25 }, new object[] { found.Text, found.Count, found.Length });
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, ((VectorAttributeParameter)found.Parameter("Direction")).Value);
            Assert.Equal(7, ((IntegerAttributeParameter)found.Parameter("Count")).Value);
            Assert.Same(feature, found.Feature);
            Assert.True(found.IsHidden);
            // Clearing IsHidden is written through to the feature.
            found.IsHidden = false;
            Assert.False(feature.Hidden);

            Assert.Equal(2, Addin.Notes.FindAllDocumentInstances(part).Count);
            // Deleting Attribute1 leaves Attribute2 as the only instance.
            found.Delete();
            Assert.Equal("Attribute2", ((HostFeature)Addin.Notes.FindAllDocumentInstances(part).Single().Feature).Name);
        }

        [Fact]
        public void AParameterOfTheWrongTypeOrAnUnknownNameIsRefused()
        {
            Assert.True(Connect("Run"));
            NoteInstance note = (NoteInstance)Addin.Notes.AttachToDocument(Open("wrong.sldprt"));

            // Count is an integer parameter, so reading it as a double throws, with the type and
            // name in the message. An unknown name throws too, and so does setting a double
            // parameter under that name.
            Assert.Equal("Attribute has no double parameter 'Count'.", Assert.Throws<ApplicationException>(() => note.ReadDouble("Count")).Message);
            Assert.Throws<ApplicationException>(() => note.ReadDouble("Missing"));
            Assert.Throws<ApplicationException>(() => note.Set(new DoubleAttributeParameter("Count", 1)));
            // A parameter of the matching type and name replaces the stored value whole.
            note.Set(new IntegerAttributeParameter("Count", 9));
            note.Set(new StringAttributeParameter("Text") { Value = "set whole" });
            Assert.Equal(new object[] { 9, "set whole" }, new object[] { note.Count, note.Text });
        }

        [Fact]
        public void DefinitionsAreUniqueFixedOnceRegisteredAndFindOnlyTheirOwnAttributes()
        {
            Assert.True(Connect("Run"));
            HostDocument part = Open("definitions.sldprt");
            TagDefinition tags = new TagDefinition(Addin.AttributeManager);

            // Connect already registered a NoteDefinition, so a second definition of that type is
            // refused.
            Assert.Equal("Attribute definition already exist", Assert.Throws<ApplicationException>(() => new NoteDefinition(Addin.AttributeManager)).Message);
            // Once TagDefinition is constructed its parameters are fixed, so adding another one
            // throws.
            Assert.Throws<ApplicationException>(() => tags.Add(new StringAttributeParameter("Late")));
            Assert.Same(tags, Addin.AttributeManager.GetDefinition(typeof(TagDefinition)));
            // A type with no registered definition throws rather than returning null.
            Assert.Throws<ApplicationException>(() => Addin.AttributeManager.GetDefinition(typeof(AttributeTests)));

            // The tag attribute becomes Attribute1, yet Notes finds none, so each definition finds
            // only the attributes of its own kind.
            tags.AttachToDocument(part);
            Assert.Null(Addin.Notes.FindFirstDocumentInstance(part));
            Addin.Notes.AttachToDocument(part);
            Assert.Equal("Attribute2", ((HostFeature)Addin.Notes.FindAllDocumentInstances(part).Single().Feature).Name);
            Assert.Equal("Attribute1", ((HostFeature)tags.FindFirstDocumentInstance(part).Feature).Name);
        }
    }
}
