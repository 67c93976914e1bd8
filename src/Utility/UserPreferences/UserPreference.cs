/*
 * Reads and writes one SolidWorks user preference, held either by a model document through its
 * ModelDocExtension or by the SolidWorks application through SldWorks. UserPreferenceBase picks
 * the target once, from the constructor used, and routes Get and Set to the matching abstract
 * overload. UserPreference binds a single preference, remembers the value seen before the latest
 * Set so Reset can write it back, and copies the preference to another document. Each concrete
 * class maps one value kind onto the matching interop calls, passing swDetailingNoOptionSpecified
 * for document-level ones. It throws for any scope that kind is not handled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility.UserPreferences
{
    /// <summary>
    /// Either constructor sets at most one of the document extension and SolidWorks, and every
    /// routing method tests the extension first.
    /// </summary>
    public abstract class UserPreferenceBase<Tpreference,Tvalue>
        where Tpreference : PreferenceType
        where Tvalue : PreferenceValue
    {
        /// <summary>
        /// ModelDocument is null when the object is built from SldWorks, and SolidWorks is null
        /// when it is built from a document.
        /// </summary>
        public global::SolidWorks.Interop.sldworks.ModelDoc2 ModelDocument { get; private set; }
        public global::SolidWorks.Interop.sldworks.SldWorks SolidWorks { get; private set; }

        /// <summary>
        /// Captured once from ModelDocument.Extension at construction and reused for every
        /// document-level read, write and transfer.
        /// </summary>
        global::SolidWorks.Interop.sldworks.ModelDocExtension _modelDocumentExtension;
        

        protected abstract Tvalue Get(Tpreference preference,global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension);
        protected abstract Tvalue Get(Tpreference preference, global::SolidWorks.Interop.sldworks.SldWorks solidWorks);

        protected abstract void Set(Tpreference preference, Tvalue value, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension);
        protected abstract void Set(Tpreference preference, Tvalue value, global::SolidWorks.Interop.sldworks.SldWorks solidWorks);

        /// <summary>
        /// Implementations read from the first extension and write the same preference and option
        /// into the second.
        /// </summary>
        protected abstract void TransferToDocument(Tpreference preference, global::SolidWorks.Interop.sldworks.ModelDocExtension fromModelDocumentExtension, global::SolidWorks.Interop.sldworks.ModelDocExtension ToModelDocumentExtension);
        
        /// <summary>
        /// ModelDocument.Extension is read here, so a null document fails in this constructor
        /// rather than later.
        /// </summary>
        protected UserPreferenceBase(global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument)
        {
            ModelDocument = modelDocument;
            _modelDocumentExtension = ModelDocument.Extension;
            SolidWorks = null;
        }

        protected UserPreferenceBase(global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            ModelDocument = null;
            _modelDocumentExtension = null;
            SolidWorks = solidWorks;
        }

        /// <summary>
        /// Routes to the document overload when built from a ModelDoc2, and otherwise to the
        /// SldWorks overload. The exception is reached only when the SldWorks constructor was given
        /// null.
        /// </summary>
        protected Tvalue Get(Tpreference preferences)
        {

                if (_modelDocumentExtension != null)
                {
                    return Get(preferences,_modelDocumentExtension);
                }
                else if (SolidWorks != null)
                {
                    return Get(preferences,SolidWorks);
                }

                throw (new ApplicationException("Neither Model nor SolidWorks set"));
        }

        /// <summary>
        /// Writes without recording anything. UserPreference.Reset uses this overload, so resetting
        /// does not overwrite the remembered value.
        /// </summary>
        protected void Set(Tpreference preferences, Tvalue value)
        {
                if (_modelDocumentExtension != null)
                {
                    Set(preferences,value,_modelDocumentExtension);
                }
                else if (SolidWorks != null)
                {
                    Set(preferences,value,SolidWorks);
                }
                else
                {
                    throw (new ApplicationException("Neither Model nor SolidWorks set"));

                }
        }


        /// <summary>
        /// The source is this object's own document extension, so the object must have been built
        /// from a ModelDoc2; with the SldWorks constructor the source passed on is null. The target
        /// is the given document's extension.
        /// </summary>
        protected void TransferToDocument(Tpreference preferences, global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument)
        {
            TransferToDocument(preferences, _modelDocumentExtension, modelDocument.Extension);
        }
    }




    /// <summary>
    /// Binds one preference to the routing base and adds the remember-and-restore behaviour that
    /// Reset uses.
    /// </summary>
    public abstract class UserPreference<Tpreference, Tvalue> : UserPreferenceBase<Tpreference,Tvalue>
    where Tpreference : PreferenceType
    where Tvalue : PreferenceValue
    {
        /// <summary>
        /// Identifies which preference this object reads and writes; the concrete classes expose
        /// its enum through Preference.
        /// </summary>
        protected Tpreference _preference;
        /// <summary>
        /// Holds the value read just before the most recent Set. It stays at the default until
        /// then, and Reset treats the default as never set.
        /// </summary>
        Tvalue _valueBeforeSet;


        protected UserPreference(global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument, Tpreference preference)
            :
            base(modelDocument)
        {
            _preference = preference;
            _valueBeforeSet = default(Tvalue);
        }

        protected UserPreference(global::SolidWorks.Interop.sldworks.SldWorks solidWorks, Tpreference preference)
            :
            base(solidWorks)
        {
            _preference = preference;
            _valueBeforeSet = default(Tvalue);

        }



        /// <summary>
        /// Uses the single bound preference; the concrete classes call this from their Value
        /// getters.
        /// </summary>
        protected Tvalue Get()
        {
            return Get(_preference);
        }

        /// <summary>
        /// Reads the current value before writing, so each Set replaces the remembered value.
        /// Example: the current value is true, Set(false) remembers true, Set(true) then remembers
        /// false, and Reset writes false, not the original true. If the read throws, nothing is
        /// written.
        /// </summary>
        protected void Set(Tvalue value) 
        {
            _valueBeforeSet = Get(_preference);

            Set(_preference, value);
        }


        /// <summary>
        /// Writes through the two-argument Set, which records nothing. _valueBeforeSet therefore
        /// stays the same, and repeated Reset calls write the same value again.
        /// </summary>
        public void Reset()
        {
            if (_valueBeforeSet != null)
            {
                Set(_preference,_valueBeforeSet);
                return;
            }

            throw (new ApplicationException("Cannot reset a preference which never set."));
        }

        /// <summary>
        /// Copies this preference's current value from this object's document to the given one and
        /// leaves _valueBeforeSet unchanged.
        /// </summary>
        public void TransferToDocument(global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument)
        {
            TransferToDocument(_preference, modelDocument);
        }
    }


    public class UserPreferenceToggle : UserPreference<ToggleType,ToggleValue>
    {

        public global::SolidWorks.Interop.swconst.swUserPreferenceToggle_e Preference {get {return _preference.Preference;}}
        /// <summary>
        /// Each read queries SolidWorks again with no caching. Each assignment goes through Set and
        /// so records the prior value for Reset.
        /// </summary>
        public bool Value {get{return Get().Value;} set { Set(new ToggleValue(value)); }}
        

        public UserPreferenceToggle(global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument, global::SolidWorks.Interop.swconst.swUserPreferenceToggle_e preference)
            : 
            base(modelDocument,new ToggleType(preference))  
        {
        }

        public UserPreferenceToggle(global::SolidWorks.Interop.sldworks.SldWorks solidWorks, global::SolidWorks.Interop.swconst.swUserPreferenceToggle_e preference)
            :
            base(solidWorks,new ToggleType(preference))
        {
        }

        protected override ToggleValue Get(ToggleType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            // Document-level calls take the preference ID plus swDetailingNoOptionSpecified as the
            // option argument; the application-level calls take only the ID.
            return new ToggleValue(modelDocumentExtension.GetUserPreferenceToggle((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified));
        }

        protected override ToggleValue Get(ToggleType preference, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            return new ToggleValue(solidWorks.GetUserPreferenceToggle((int)preference.Preference));
        }

        protected override void Set(ToggleType preference, ToggleValue value, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            modelDocumentExtension.SetUserPreferenceToggle((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified, value.Value);
        }

        protected override void Set(ToggleType preference, ToggleValue value, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            // Application-level toggle write, used when the object was built from SldWorks; it
            // changes the SolidWorks setting rather than one document's.
            solidWorks.SetUserPreferenceToggle((int)preference.Preference, value.Value);
        }

        /// <summary>
        /// Reads the toggle from the source document and writes the same value, with the same ID
        /// and option, into the target.
        /// </summary>
        protected override void TransferToDocument(ToggleType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension fromModelDocumentExtension, global::SolidWorks.Interop.sldworks.ModelDocExtension ToModelDocumentExtension)
        {
            Boolean val = fromModelDocumentExtension.GetUserPreferenceToggle((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified);
            ToModelDocumentExtension.SetUserPreferenceToggle((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified, val);
        }
    }






    public class UserPreferenceInteger : UserPreference<IntegerType,IntegerValue>
    {

        public global::SolidWorks.Interop.swconst.swUserPreferenceIntegerValue_e Preference {get {return _preference.Preference;}}
        /// <summary>
        /// Same pattern as the toggle Value: read live on every get and recorded for Reset on every
        /// set.
        /// </summary>
        public int Value {get{return Get().Value;} set { Set(new IntegerValue(value)); }}
        

        public UserPreferenceInteger(global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument, global::SolidWorks.Interop.swconst.swUserPreferenceIntegerValue_e preference)
            : 
            base(modelDocument,new IntegerType(preference))  
        {
        }

        public UserPreferenceInteger(global::SolidWorks.Interop.sldworks.SldWorks solidWorks, global::SolidWorks.Interop.swconst.swUserPreferenceIntegerValue_e preference)
            :
            base(solidWorks,new IntegerType(preference))
        {
        }

        protected override IntegerValue Get(IntegerType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            return new IntegerValue(modelDocumentExtension.GetUserPreferenceInteger((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified));
        }

        protected override IntegerValue Get(IntegerType preference, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            // Application-level integer access uses the IntegerValue-suffixed methods, while
            // document-level access uses GetUserPreferenceInteger and SetUserPreferenceInteger.
            return new IntegerValue(solidWorks.GetUserPreferenceIntegerValue((int)preference.Preference));
        }

        protected override void Set(IntegerType preference, IntegerValue value, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            modelDocumentExtension.SetUserPreferenceInteger((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified, value.Value);
        }

        protected override void Set(IntegerType preference, IntegerValue value, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            solidWorks.SetUserPreferenceIntegerValue((int)preference.Preference, value.Value);
        }

        /// <summary>
        /// Copies the integer setting from the source document to the target with the same ID and
        /// option.
        /// </summary>
        protected override void TransferToDocument(IntegerType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension fromModelDocumentExtension, global::SolidWorks.Interop.sldworks.ModelDocExtension ToModelDocumentExtension)
        {
            int val = fromModelDocumentExtension.GetUserPreferenceInteger((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified);
            ToModelDocumentExtension.SetUserPreferenceInteger((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified, val);
        }
    }







    public class UserPreferenceDouble : UserPreference<DoubleType,DoubleValue>
    {

        public global::SolidWorks.Interop.swconst.swUserPreferenceDoubleValue_e Preference {get {return _preference.Preference;}}
        /// <summary>
        /// Assigning a double goes through Set, so Reset can restore the previous number.
        /// </summary>
        public double Value {get{return Get().Value;} set { Set(new DoubleValue(value)); }}
        

        public UserPreferenceDouble(global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument, global::SolidWorks.Interop.swconst.swUserPreferenceDoubleValue_e preference)
            : 
            base(modelDocument,new DoubleType(preference))  
        {
        }

        public UserPreferenceDouble(global::SolidWorks.Interop.sldworks.SldWorks solidWorks, global::SolidWorks.Interop.swconst.swUserPreferenceDoubleValue_e preference)
            :
            base(solidWorks,new DoubleType(preference))
        {
        }

        protected override DoubleValue Get(DoubleType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            return new DoubleValue(modelDocumentExtension.GetUserPreferenceDouble((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified));
        }

        protected override DoubleValue Get(DoubleType preference, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            // Application-level doubles use the DoubleValue-suffixed method names, unlike the
            // document-level GetUserPreferenceDouble.
            return new DoubleValue(solidWorks.GetUserPreferenceDoubleValue((int)preference.Preference));
        }

        protected override void Set(DoubleType preference, DoubleValue value, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            modelDocumentExtension.SetUserPreferenceDouble((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified, value.Value);
        }

        protected override void Set(DoubleType preference, DoubleValue value, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            solidWorks.SetUserPreferenceDoubleValue((int)preference.Preference, value.Value);
        }

        /// <summary>
        /// Copies the double from the source document's setting to the target's with the same ID
        /// and option.
        /// </summary>
        protected override void TransferToDocument(DoubleType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension fromModelDocumentExtension, global::SolidWorks.Interop.sldworks.ModelDocExtension ToModelDocumentExtension)
        {
            double val = fromModelDocumentExtension.GetUserPreferenceDouble((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified);
            ToModelDocumentExtension.SetUserPreferenceDouble((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified, val);
        }
    }








    public class UserPreferenceString : UserPreference<StringType,StringValue>
    {

        public global::SolidWorks.Interop.swconst.swUserPreferenceStringValue_e Preference {get {return _preference.Preference;}}
        public String Value {get{return Get().Value;} set { Set(new StringValue(value)); }}
        

        public UserPreferenceString(global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument, global::SolidWorks.Interop.swconst.swUserPreferenceStringValue_e preference)
            : 
            base(modelDocument,new StringType(preference))  
        {
        }

        public UserPreferenceString(global::SolidWorks.Interop.sldworks.SldWorks solidWorks, global::SolidWorks.Interop.swconst.swUserPreferenceStringValue_e preference)
            :
            base(solidWorks,new StringType(preference))
        {
        }

        protected override StringValue Get(StringType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            return new StringValue(modelDocumentExtension.GetUserPreferenceString((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified));
        }

        protected override StringValue Get(StringType preference, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            // Application-level strings go through GetUserPreferenceStringValue; document-level
            // ones go through GetUserPreferenceString with the option argument.
            return new StringValue(solidWorks.GetUserPreferenceStringValue((int)preference.Preference));
        }

        protected override void Set(StringType preference, StringValue value, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            modelDocumentExtension.SetUserPreferenceString((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified, value.Value);
        }

        protected override void Set(StringType preference, StringValue value, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            solidWorks.SetUserPreferenceStringValue((int)preference.Preference, value.Value);
        }

        /// <summary>
        /// Copies the string with the same preference ID and option from the source document to the
        /// target.
        /// </summary>
        protected override void TransferToDocument(StringType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension fromModelDocumentExtension, global::SolidWorks.Interop.sldworks.ModelDocExtension ToModelDocumentExtension)
        {
            string val = fromModelDocumentExtension.GetUserPreferenceString((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified);
            ToModelDocumentExtension.SetUserPreferenceString((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified, val);
        }
    }







    /// <summary>
    /// Has only an SldWorks constructor, so _modelDocumentExtension is always null and Get and Set
    /// never reach the document overloads. TransferToDocument reaches the throwing override below.
    /// </summary>
    public class UserPreferenceStringList : UserPreference<StringListType,StringListValue>
    {

        public global::SolidWorks.Interop.swconst.swUserPreferenceStringListValue_e Preference {get {return _preference.Preference;}}
        /// <summary>
        /// Each get builds a new list from the stored string, so changing the returned list does
        /// not change the preference; assign a list to write it.
        /// </summary>
        public List<String> Value { get { return Get().Value; } set { Set(new StringListValue(value)); } }


        public UserPreferenceStringList(global::SolidWorks.Interop.sldworks.SldWorks solidWorks, global::SolidWorks.Interop.swconst.swUserPreferenceStringListValue_e preference)
            : 
            base(solidWorks,new StringListType(preference))
        {
        }

        protected override StringListValue Get(StringListType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            // this is not available for document user preferences
            throw (new ApplicationException("String list not available for document user preferences"));
        }

        protected override StringListValue Get(StringListType preference, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            // solidworks returns a list of strings as one string with newline charaters inbetween
            string val = solidWorks.GetUserPreferenceStringListValue((int)preference.Preference);

            List<string> list=null;
            if (String.IsNullOrEmpty(val))
            {
                list = new List<string>();
            }
            else
            {
                // Null or empty becomes an empty list; otherwise the string is split on '\n' only.
                // Example: "a\nb" gives ["a", "b"], and a trailing newline as in "a\n" gives ["a",
                // ""].
                list = new List<String>(val.Split('\n'));
            }

            return new StringListValue(list);
        }

        protected override void Set(StringListType preference, StringListValue value, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            // this is not available for document user preferences
            throw (new ApplicationException("String list not available for document user preferences"));
        }

        /// <summary>
        /// Joins the entries with '\n', the inverse of Get. Example: ["a", "b"] becomes "a\nb", and
        /// an empty list becomes "", which Get reads back as an empty list. value.Value must not be
        /// null, since Count is read first.
        /// </summary>
        protected override void Set(StringListType preference, StringListValue value, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            // convert to newline charater delilmited string
            String list = "";

            if (value.Value.Count > 0)
            {
                list = String.Join("\n", value.Value.ToArray());
            }

            solidWorks.SetUserPreferenceStringListValue((int)preference.Preference, list);
        }

        protected override void TransferToDocument(StringListType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension fromModelDocumentExtension, global::SolidWorks.Interop.sldworks.ModelDocExtension ToModelDocumentExtension)
        {
            // this is not available for document user preferences
            throw (new ApplicationException("String list not available for document user preferences"));
        }
    }














    /// <summary>
    /// Has only a ModelDoc2 constructor, so Get and Set route to the document-level overloads; the
    /// SldWorks overloads throw.
    /// </summary>
    public class UserPreferenceTextFormat : UserPreference<TextFormatType,TextFormatValue>
    {

        public global::SolidWorks.Interop.swconst.swUserPreferenceTextFormat_e Preference {get {return _preference.Preference;}}
        /// <summary>
        /// Returns the TextFormat object read from the document. Assigning one goes through Set, so
        /// the previously read TextFormat is kept for Reset.
        /// </summary>
        public global::SolidWorks.Interop.sldworks.TextFormat Value { get { return Get().Value; } set { Set(new TextFormatValue(value)); } }

        public UserPreferenceTextFormat(global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument, global::SolidWorks.Interop.swconst.swUserPreferenceTextFormat_e preference)
            : 
            base(modelDocument,new TextFormatType(preference))  
        {
        }

        /// <summary>
        /// Reads the text format for this preference from the document, with
        /// swDetailingNoOptionSpecified as the option.
        /// </summary>
        protected override TextFormatValue Get(TextFormatType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            return new TextFormatValue(modelDocumentExtension.GetUserPreferenceTextFormat((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified));
        }

        // Text Format is not available for SolidWorks user preferences
        protected override TextFormatValue Get(TextFormatType preference, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            throw (new ApplicationException("Text format not available for SolidWorks user preferences"));
        }

        protected override void Set(TextFormatType preference, TextFormatValue value, global::SolidWorks.Interop.sldworks.ModelDocExtension modelDocumentExtension)
        {
            modelDocumentExtension.SetUserPreferenceTextFormat((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified, value.Value);
        }

        // Text Format is not available for SolidWorks user preferences
        protected override void Set(TextFormatType preference, TextFormatValue value, global::SolidWorks.Interop.sldworks.SldWorks solidWorks)
        {
            throw (new ApplicationException("Text format not available for SolidWorks user preferences"));
        }

        /// <summary>
        /// Passes the TextFormat object read from the source document straight into the target
        /// document's setter.
        /// </summary>
        protected override void TransferToDocument(TextFormatType preference, global::SolidWorks.Interop.sldworks.ModelDocExtension fromModelDocumentExtension, global::SolidWorks.Interop.sldworks.ModelDocExtension ToModelDocumentExtension)
        {
            global::SolidWorks.Interop.sldworks.TextFormat val = fromModelDocumentExtension.GetUserPreferenceTextFormat((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified);
            ToModelDocumentExtension.SetUserPreferenceTextFormat((int)preference.Preference, (int)global::SolidWorks.Interop.swconst.swUserPreferenceOption_e.swDetailingNoOptionSpecified, val);
        }
    }

}
