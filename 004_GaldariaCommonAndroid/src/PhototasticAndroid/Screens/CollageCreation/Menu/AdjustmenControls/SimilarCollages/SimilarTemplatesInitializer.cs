/*
 * Builds the "similar collages" groups from the app's grid templates. There is one group per tile
 * count, from the last template's count down to zero ("freestyle"), each holding up to seven
 * distinct collage states. Groups are inserted at the front, so the finished list runs from fewest
 * photos to most. If a current template is given, its own states move to the head of the first
 * group that contains a collage with its tile count. Finally each collage's lock flag is set. All
 * of this runs from the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageStore.Templates;
using Phototastic.Common.Environment;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.AdjustmenControls.SimilarCollages
{
    public class SimilarTemplatesInitializer
    {
        private readonly CollageTemplate _currentTemplate;
        public int ToNumberOfPhotos { get; set; }
        public List<System.Tuple<string, List<CollageState>>> CollageGroups { get; set; }

        private const int NumCollagesPerGroup = 7;

        public SimilarTemplatesInitializer(CollageTemplate currentTemplate)
        {
            _currentTemplate = currentTemplate;
            CollageGroups = new List<System.Tuple<string, List<CollageState>>>();
            LoadAssets();
        }

        private void LoadAssets()
        {
            if (CollageGroups.Count > 0)
            {
                InitLock();
                return;
            }
 
            var archetypeTemplates = CommonAppEnvironment.Current.GridTemplates;
            // The upper bound is taken from the last template. Templates with more tiles than that
            // one get no group.
            ToNumberOfPhotos = archetypeTemplates.Last().NumTiles;
            for (int numph = ToNumberOfPhotos; numph >= 0; numph--)
            {
                var filtered = archetypeTemplates.Where(t => t.NumTiles == numph).ToList();
                if (filtered.Any())
                {
                    var itemsToSelect = filtered.Take(NumCollagesPerGroup).ToList();
                    // Gives "1 photo" (a null string concatenates as empty) and "3 photos"; 0
                    // becomes "freestyle".
                    var groupName = numph + " photo" + (numph > 1 ? "s" : null);
                    if (numph == 0)
                    {
                        groupName = "freestyle";
                    }

                    var collageGroup = itemsToSelect.Select(t => t.CollageState).ToList();
                    // Starts with each template's own state, then tops up from each template's All
                    // in turn. Distinct runs after every step, so duplicates don't count toward
                    // the seven. For example, with 3 templates, up to 4 more states come from the
                    // first template's All; if any repeat, the next template fills the gap.
                    for (int i = 0; i < itemsToSelect.Count && collageGroup.Count < NumCollagesPerGroup; i++)
                    {
                        var remainingNumberOfCollages = NumCollagesPerGroup - collageGroup.Count;
                        if (remainingNumberOfCollages > 0)
                        {
                            collageGroup.AddRange(itemsToSelect[i].All.Take(remainingNumberOfCollages));
                        }

                        collageGroup = collageGroup.Distinct().ToList();
                    }

                    if (collageGroup.Count > 0)
                    {
                        CollageGroups.Insert(0, new System.Tuple<string, List<CollageState>>(
                            groupName,
                            collageGroup));
                    }

                }
            }

            if (_currentTemplate != null)
            {
                // The first group holding any collage whose tile count matches the current
                // template wins.
                var list = this.CollageGroups.FirstOrDefault(c => c.Item2.Any(t => t.TileStates.Count == _currentTemplate.NumTiles));
                if (list != null)
                {
                    var snose = _currentTemplate.All;
                    // Distinct keeps first occurrences, so the current template's states lead and
                    // their later duplicates drop out. The group can grow past seven this way.
                    list.Item2.InsertRange(0, snose);
                    var newList = list.Item2.Distinct().ToList();
                    list.Item2.Clear();
                    list.Item2.AddRange(newList);
                }
            }

            InitLock();
        }

        private void InitLock()
        {
            var purchaseHelper = new PurchaseHelper();
            foreach (var group in CollageGroups)
            {
                foreach (var collage in group.Item2)
                {
                    // A new PurchaseHelper decides each lock from the collage's image count.
                    collage.IsLocked = purchaseHelper.ShouldShowLockForCollageWithNumTiles(collage?.NumberOfImages ?? 0);

                }
            }
        }
    }
}
