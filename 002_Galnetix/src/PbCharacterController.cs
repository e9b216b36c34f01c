/*
 * Yields a character's non-null equipment slots in a fixed order: background, hat, bubble, wing,
 * sha. Empty slots are skipped, so zero to five items come out.
 */
using System.Collections;
using System.Collections.Generic;
using ixtaro;

public static class PbCharacterController {
    public static IEnumerable<PbItem> EachItems(this PbCharacter self) {
        if(self.background != null) { yield return self.background; }
        if(self.hat != null) { yield return self.hat; }
        if(self.bubble != null) { yield return self.bubble; }
        if(self.wing != null) { yield return self.wing; }
        if(self.sha != null) { yield return self.sha; }
    }
}
