/*
 * Collects, recursively through an assembly tree, the occurrence tags of solid bodies that are
 * currently visible. For each component it gathers the members of the component's reference sets
 * and switches the work part to the component's prototype. It then filters that prototype's bodies
 * by layer visibility, blanking and reference-set membership, and maps each remaining body to its
 * occurrence in the component. Children are handled by recursion.
 */
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeBase
{
    public class CreateElectrodeBaseUtils
    {
        public static List<Tag> GetSteelComponentsDataTags(Component[] Components)
        {
            List<Tag> htagList = new List<Tag>();
            UFSession theUfSession = UFSession.GetUFSession();
            foreach (Component component in Components)
            {
                // Blanked components, and ones whose prototype has no owning part, are skipped
                // together with their whole subtree, because the recursion happens only after this
                // check.
                if (component.IsBlanked || component.Prototype.OwningPart == null)
                    continue;
                Part prototype = component.Prototype as Part;
                ReferenceSet[] allReferenceSets = prototype.GetAllReferenceSets();
                List<NXObject> nxObjectList = new List<NXObject>();
                bool isEntirePart = component.ReferenceSet == "Entire Part";
                foreach (ReferenceSet referenceSet in allReferenceSets)
                {
                    if (referenceSet.Name == component.ReferenceSet || component.ReferenceSet == "Entire Part")
                        nxObjectList.AddRange(referenceSet.AskMembersInReferenceSet());
                }
                PubTools.SetWorkPart(prototype);
                foreach (Body body in prototype.Bodies.ToArray())
                {
                    int layer;
                    // A layer option of -1 makes each body's own layer decide visibility;
                    // otherwise the component's layer is used for all of its bodies.
                    if (component.GetLayerOption() == -1)
                        layer = body.Layer;
                    else
                        layer = component.Layer;
                    if (NXOpen.Session.GetSession().Parts.Display.Layers.GetState(layer) == NXOpen.Layer.State.Hidden)
                        continue;
                    // With "Entire Part" every body passes this filter; otherwise a body must be a
                    // member of the component's reference set.
                    if (body.IsBlanked || body.IsSheetBody || !isEntirePart && !nxObjectList.Contains(body))
                        continue;
                    Tag tagOccurrence = theUfSession.Assem.FindOccurrence(component.Tag, body.Tag);
                    htagList.Add(tagOccurrence);
                }
                // Tags from the children are appended after this component's own tags; an empty
                // child array simply adds nothing.
                htagList.AddRange(GetSteelComponentsDataTags(component.GetChildren()));
            }
            return htagList;
        }
    }
}
