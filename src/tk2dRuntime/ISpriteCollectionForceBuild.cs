/*
 * Declares an interface with two members: one reports whether the implementer uses a given
 * tk2dSpriteCollectionData, and the other is a parameterless ForceBuild call.
 */
using UnityEngine;

namespace tk2dRuntime {
	public interface ISpriteCollectionForceBuild {
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}
}
