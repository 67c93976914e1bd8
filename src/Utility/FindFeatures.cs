using System;
using System.Collections.Generic;
using System.Collections;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.sldworks;


namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility
{
    /// <summary>
    /// Implementation of the IEnumerator of all feature in the feature tree
    /// </summary>
    public abstract class FindFeatures : IEnumerable<Feature>
    {
        /// <summary>
        /// Stays null until the first read of HasFound, FirstFeature or the enumerator, so the tree
        /// is walked once and later reads return this cached list even if the model changes.
        /// </summary>
        protected List<Feature> _features;
        protected FeatureSearchMode _mode;
        protected bool _skipUpToOrigin;

        /// <summary>
        /// Indicates if the feature has to be kept or not
        /// </summary>
        /// <param name="feature">The feature that is analyzed</param>
        /// <returns>True if the feature have to be kept in the list</returns>
        protected abstract bool IsThisFeatureSearched(Feature feature);

        /// <summary>
        /// The model document in which the features are looked for
        /// </summary>
        public ModelDoc2 ModelDocument { get; private set; }

        /// <summary>
        /// Indicates that at least one feature has been found
        /// </summary>
        public bool HasFound
        {
            get
            {
                // Reading this property triggers the tree walk on first use.
                ListFeatures();
                return _features.Count > 0;
            }
        }

        /// <summary>
        /// The first feature found
        /// </summary>
        public Feature FirstFeature
        {
            get
            {
                // Going through HasFound makes sure the list has been built before index 0 is
                // read.
                if (HasFound)
                {
                    return _features[0];
                }
                else
                {
                    // Null means the walk found no matching feature.
                    return null;
                }
            }
        }

        /// <summary>
        /// Creates the instance of the filter of features.
        /// </summary>
        /// <param name="modelDocument">The document in which the features are looked for</param>
        /// <param name="mode">Type of search in the 'feature tree' structure</param>
        /// <param name="skipUpToOrigin">Indicates that all features of the 'feature tree' that heppen before the 
        /// feature tagged as origin are skipped</param>
        public FindFeatures(ModelDoc2 modelDocument, FeatureSearchMode mode, bool skipUpToOrigin)
        {
            ModelDocument = modelDocument;
            _mode = mode;
            _skipUpToOrigin = skipUpToOrigin;

            // Null marks that the tree has not been walked yet; ListFeatures keeps this as its
            // only test.
            _features = null;
        }

        /// <summary>
        /// Method to internally list the feature found
        /// </summary>
        /// <param name="feature">The feature that is analyzed</param>
        /// <returns>True if the feature have to be kept in the list</returns>
        private bool ListFeature(Feature feature)
        {
            // Returning false stops the whole walk. A feature that is not kept always lets the
            // walk go on.
            if (IsThisFeatureSearched(feature))
            {
                // The feature is added before FeatureAdded and StopSearch run, so both already see
                // it in _features.
                _features.Add(feature);

                // Call back for the feature added
                FeatureAdded(feature);

                // Test if the search must be stopped or not
                // StopSearch is only asked after a match, so a stop condition cannot end the walk
                // on a feature that was not kept.
                if (StopSearch())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// List all feature of the feature tree using recursive method EnumFeatures()
        /// </summary>
        protected void ListFeatures()
        {
            // The list is created before the walk starts because ListFeature adds to it during the
            // walk.
            if (_features == null)
            {
                // If an enumerator throws partway, the list stays non-null and keeps the partial
                // result; later calls do not walk again.
                _features = new List<Feature>();

                switch (_mode)
                {
                    // TopLevelOnly follows GetNextFeature and never descends into sub-features.
                    case FeatureSearchMode.TopLevelOnly:
                        EnumTopLevelFeatures(ModelDocument, ListFeature, _skipUpToOrigin);
                        break;
                    // AllLevels visits each feature and then its sub-features depth first, before
                    // it moves to the next top-level feature.
                    case FeatureSearchMode.AllLevels:
						EnumFeatures(ModelDocument, ListFeature, _skipUpToOrigin);
                        break;
                    default:
                        // The list is already non-null at this point, so after this exception
                        // later calls return an empty result instead of throwing again.
                        throw new ApplicationException("Unknown feature search mode");
                }
            }
        }

        /// <summary>
        /// Method that invokes a call back method during the internal listing of the features
        /// </summary>
        /// <param name="feature">The last feature found</param>
        protected virtual void FeatureAdded(Feature feature)
        {
        }

        /// <summary>
        /// The search for features can be stopped when a conditon is found
        /// </summary>
        /// <returns>True if the search must be stopped, otherwise false</returns>
        protected virtual bool StopSearch()
        {
            // By default the walk goes to the end of the tree and every match is collected.
            return false;
        }

        #region IEnumerable Members

        /// <summary>
        /// Enumerates all feature of the feature tree
        /// </summary>
        /// <returns></returns>
        public IEnumerator<Feature> GetEnumerator()
        {
            ListFeatures();

            // The caller gets an enumerator over the cached list. Adding to the list while that
            // enumerator is in use makes it throw.
            return _features.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            ListFeatures();

            return _features.GetEnumerator();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Delegate for the feature process
        /// </summary>
        /// <param name="feature">The current feature</param>
        /// <returns>If return true, continue search. Otherwise stop</returns>
        private delegate bool ProcessFeatureHandler(Feature feature);

        /// <summary>
        /// Recursive process of all features in the feature tree
        /// </summary>
        /// <param name="feature">the current feature</param>
        /// <param name="processFeature">the feature manipulation rule</param>
        /// <returns>The result of the enumeration </returns>
        private static void EnumFeatures(ModelDoc2 modelDocument, ProcessFeatureHandler processFeature, bool skipUpToOrigin)
        {
            // Once set, origin stays true for the rest of the walk. Features before the origin
            // profile and the origin profile itself are never passed to processFeature, and their
            // sub-features are never visited.
            bool origin = false;
            for (Feature feature = (Feature)modelDocument.FirstFeature(); feature != null; feature = (Feature)feature.GetNextFeature())
            {
                // If no feature has the type name "OriginProfileFeature", a skipped walk processes
                // nothing.
                if (skipUpToOrigin && !origin)
                {
                    if (feature.GetTypeName2() == "OriginProfileFeature")
                    {
                        origin = true;
                    }
                }
                else
                {
                    // A false result from the handler ends the whole walk, not just this branch.
                    if (!processFeature(feature))
                    {
                        return;
                    }

                    // Sub-features are visited right after their parent, so results come in
                    // depth-first pre-order.
                    if (!EnumSubFeatures(feature, processFeature))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Recursive process of all features in the feature tree
        /// </summary>
        /// <param name="feature">the current feature</param>
        /// <param name="processFeature">the feature manipulation rule</param>
        /// <returns>The result of the enumeration </returns>
        private static bool EnumSubFeatures(Feature feature, ProcessFeatureHandler processFeature)
        {
            // The recursion depth equals the nesting depth of sub-features.
            for (Feature subFeature = (Feature)feature.GetFirstSubFeature(); subFeature != null; subFeature = (Feature)subFeature.GetNextSubFeature())
            {
                if (!processFeature(subFeature))
                {
                    return false;
                }

                // A stop deep in the tree travels up through every level, so sibling features are
                // not visited either.
                if (!EnumSubFeatures(subFeature, processFeature))
                {
                    return false;
                }
            }

            // True means the walk may continue with the parent's next sibling.
            return true;
        }

        /// <summary>
        /// Iterative process of all top level features in the feature tree
        /// </summary>
        /// <param name="modelDocument">the current document</param>
        /// <param name="processFeature">the feature manipulation rule</param>
        /// <returns>The result of the enumeration </returns>
        private static void EnumTopLevelFeatures(ModelDoc2 modelDocument, ProcessFeatureHandler processFeature, bool skipUpToOrigin)
        {
            // This uses the same origin-skipping rule as EnumFeatures, without the descent into
            // sub-features.
            bool origin = false;
            for (Feature feature = (Feature)modelDocument.FirstFeature(); feature != null; feature = (Feature)feature.GetNextFeature())
            {
                if (skipUpToOrigin && !origin)
                {
                    if (feature.GetTypeName2() == "OriginProfileFeature")
                    {
                        origin = true;
                    }
                }
                else
                {
                    if (!processFeature(feature))
                    {
                        return;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Filter to find all feature that have a feature type name specified in a document
    /// </summary>
    public class FindAllFeatures : FindFeatures
	{
		/// <summary>
		/// An empty string matches every feature, which is what the one-argument constructor uses
		/// to list the whole tree.
		/// </summary>
		protected string _featureTypeName;
		public FindAllFeatures(ModelDoc2 modelDocument, FeatureSearchMode mode, string featureTypeName, bool skipUpToOrigin) :
			base(modelDocument, mode, skipUpToOrigin)
		{

			// The name is set after the base constructor runs. That is safe only because the base
			// constructor does not start the walk.
			_featureTypeName = featureTypeName;
		}

		/// <summary>
		/// Creates the instance of the filter of features.
		/// </summary>
		/// <param name="modelDocument">The document in which the features are looked for</param>
		/// <param name="mode">Type of search in the 'feature tree' structure</param>
		/// <param name="featureNameId">The featureNameId of the feature to look for</param>
		/// <param name="skipUpToOrigin">Indicates that all features of the 'feature tree' that heppen before the 
		/// feature tagged as origin are skipped</param>
		public FindAllFeatures(ModelDoc2 modelDocument, FeatureSearchMode mode, swFeatureNameID_e featureNameID, bool skipUpToOrigin) :
			this(modelDocument, mode, Features.GetFeatureTypeName(modelDocument, featureNameID), skipUpToOrigin)
		{
		}

		/// <summary>
		/// Creates the instance of the filter of features for search into feature all features
		/// This method is used to list all feature type, for example when a new command is added to the user interface.
		/// </summary>
		/// <param name="modelDocument">The model document to look for the features</param>
		public FindAllFeatures(ModelDoc2 modelDocument) : this(modelDocument, FeatureSearchMode.AllLevels, "", false)
		{
		}

		/// <summary>
		/// Creates the instance of the filter of features.
		/// </summary>
		/// <param name="modelDocument">The document in which the features are looked for</param>
		/// <param name="featureTypeName">The featureTypeName of the feature to look for</param>
		/// <param name="skipUpToOrigin">Indicates that all features of the 'feature tree' that heppen before the 
		/// feature tagged as origin are skipped</param>
		public FindAllFeatures(ModelDoc2 modelDocument, string featureTypeName, bool skipUpToOrigin) :
			this(modelDocument, FeatureSearchMode.AllLevels, featureTypeName, skipUpToOrigin)
		{
		}
		/// <summary>
		/// Creates the instance of the filter of features.
		/// </summary>
		/// <param name="modelDocument">The document in which the features are looked for</param>
		/// <param name="featureNameId">The featureNameId of the feature to look for</param>
		/// <param name="skipUpToOrigin">Indicates that all features of the 'feature tree' that heppen before the 
		/// feature tagged as origin are skipped</param>
		public FindAllFeatures(ModelDoc2 modelDocument, swFeatureNameID_e featureNameID, bool skipUpToOrigin) :
			this(modelDocument, FeatureSearchMode.AllLevels, Features.GetFeatureTypeName(modelDocument, featureNameID), skipUpToOrigin)
		{
		}

		#region Private Methods
		/// <summary>
		/// Indicates if the feature has to be kept or not. This method is an implementation of the 
		/// abstract method of the FindFeatures class.
		/// </summary>
		/// <param name="feature">The feature that is analyzed</param>
		/// <returns>True if the feature have to be kept in the list</returns>
		protected override bool IsThisFeatureSearched(Feature feature)
		{
			// Matching by type name compares case-sensitively and exactly.
			if (_featureTypeName != "")
			{
				if (feature.GetTypeName2() == _featureTypeName)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}
		#endregion
	}

	/// <summary>
	/// Filter to find the first feature that have a feature type name specified in a document
	/// </summary>
	public class FindFirstFeature : FindFeatures
	{
		protected string _featureTypeName;
		/// <summary>
		/// An empty type name has no special meaning here, unlike in FindAllFeatures, so a match
		/// needs a feature whose type name is exactly the given value.
		/// </summary>
		public FindFirstFeature(ModelDoc2 modelDocument, FeatureSearchMode mode, string featureTypeName, bool skipUpToOrigin) :
			base(modelDocument, mode, skipUpToOrigin)
		{
			_featureTypeName = featureTypeName;
		}
		/// <summary>
		/// Creates the instance of the filter of features.
		/// </summary>
		/// <param name="modelDocument">The document in which the features are looked for</param>
		/// <param name="mode">Type of search in the 'feature tree' structure</param>
		/// <param name="featureNameId">The featureNameId of the feature to look for</param>
		/// <param name="skipUpToOrigin">Indicates that all features of the 'feature tree' that heppen before the 
		/// feature tagged as origin are skipped</param>

		public FindFirstFeature(ModelDoc2 modelDocument, FeatureSearchMode mode, swFeatureNameID_e featureNameID, bool skipUpToOrigin) :
			this(modelDocument, mode, Features.GetFeatureTypeName(modelDocument, featureNameID), skipUpToOrigin)
		{
		}

		/// <summary>
		/// Creates the instance of the filter of features.
		/// </summary>
		/// <param name="modelDocument">The document in which the features are looked for</param>
		/// <param name="featureTypeName">The featureTypeName of the feature to look for</param>
		/// <param name="skipUpToOrigin">Indicates that all features of the 'feature tree' that heppen before the 
		/// feature tagged as origin are skipped</param>
		public FindFirstFeature(ModelDoc2 modelDocument, string featureTypeName, bool skipUpToOrigin) :
			this(modelDocument, FeatureSearchMode.AllLevels, featureTypeName, skipUpToOrigin)
		{
		}
		/// <summary>
		/// Creates the instance of the filter of features.
		/// </summary>
		/// <param name="modelDocument">The document in which the features are looked for</param>
		/// <param name="featureNameId">The featureNameId of the feature to look for</param>
		/// <param name="skipUpToOrigin">Indicates that all features of the 'feature tree' that heppen before the 
		/// feature tagged as origin are skipped</param>

		public FindFirstFeature(ModelDoc2 modelDocument, swFeatureNameID_e featureNameID, bool skipUpToOrigin) :
			this(modelDocument, FeatureSearchMode.AllLevels, Features.GetFeatureTypeName(modelDocument, featureNameID), skipUpToOrigin)
		{
		}

		#region Private Methods
		/// <summary>
		/// Indicates if the feature has to be kept or not. This method is an implementation of the 
		/// abstract method of the FindFeatures class.
		/// </summary>
		/// <param name="feature">The feature that is analyzed</param>
		/// <returns>True if the feature have to be kept in the list</returns>
		protected override bool IsThisFeatureSearched(Feature feature)
		{
			// A null type name only matches a feature whose GetTypeName2 returns null.
			if (feature.GetTypeName2() == _featureTypeName)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// The search for features is stopped when a conditon is found
		/// </summary>
		/// <returns>True if the search must be stopped, otherwise false</returns>
		protected override bool StopSearch()
		{
			// The list is non-empty only after the first match has been added, so the walk stops
			// there and holds at most one feature.
			return _features.Count > 0;
		}
		#endregion
	}
}
