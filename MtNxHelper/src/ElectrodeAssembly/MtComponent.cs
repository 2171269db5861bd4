/*
 * Tree node for an assembly: each node points to its parent and holds child nodes, a name, a type
 * value, the NX component and its property object.
 */
using MtImsLibrary;
using NXOpen.Assemblies;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeAssembly
{
    public class MtComponent
    {
        public MtComponent Parent { get; set; }

        public string ComponentName { get; set; }

        public List<MtComponent> subassemblys { get; set; }

        public MtComponentTypeEnum ComponentType { get; set; }

        public Component NxComponent { get; set; }
        public PartAssemblyComponents ObjectProerty { get; set; }

        public MtComponent()
        {
            subassemblys = new List<MtComponent>();
        }
    }

}
