/*
 * Reactive copy of a CharacterStatusRecord: the character's slot, id, enhance level, exp and
 * level, plus five equipment slots each held as a ReactiveInventoryRecord. Map copies the scalar
 * fields, then updates each equipment slot with the same three-way rule, so one instance can be
 * refreshed repeatedly from new records. Subscribers can watch a slot property, which fires when a
 * record appears or is removed, or the fields inside the held record, which fire when an existing
 * record is refilled.
 */
using UniRx;

using GalvaTor;

namespace protocolib {
    public class ReactiveCharacterStatusRecord : MVP.Model, IReactiveMapper, IReactiveMapper<CharacterStatusRecord> {
        [Exportable("char_slot")]
        public ReactiveProperty<byte> char_slot = new ReactiveProperty<byte>();

        [Exportable("char_id")]
        public ReactiveProperty<int> char_id = new ReactiveProperty<int>();

        [Exportable("char_enhanced_level")]
        public ReactiveProperty<int> char_enhanced_level = new ReactiveProperty<int>();

        [Exportable("char_exp")]
        public ReactiveProperty<int> char_exp = new ReactiveProperty<int>();

        [Exportable("char_level")]
        public ReactiveProperty<int> char_level = new ReactiveProperty<int>();

        /// <summary>
        /// Null whenever the last mapped source had no hat; wing, bubble, background and sha behave
        /// the same way.
        /// </summary>
        [Exportable("hat")]
        public ReactiveProperty<ReactiveInventoryRecord> hat = new ReactiveProperty<ReactiveInventoryRecord>();

        [Exportable("wing")]
        public ReactiveProperty<ReactiveInventoryRecord> wing = new ReactiveProperty<ReactiveInventoryRecord>();

        [Exportable("bubble")]
        public ReactiveProperty<ReactiveInventoryRecord> bubble = new ReactiveProperty<ReactiveInventoryRecord>();

        [Exportable("background")]
        public ReactiveProperty<ReactiveInventoryRecord> background = new ReactiveProperty<ReactiveInventoryRecord>();

        [Exportable("sha")]
        public ReactiveProperty<ReactiveInventoryRecord> sha = new ReactiveProperty<ReactiveInventoryRecord>();

        public ReactiveCharacterStatusRecord() {
        }

        public ReactiveCharacterStatusRecord(CharacterStatusRecord mappable) {
            Map(mappable);
        }

        public void Map(CharacterStatusRecord src) {
            char_slot.Value = src.char_slot;
            char_id.Value = src.char_id;
            char_enhanced_level.Value = src.char_enhanced_level;
            char_exp.Value = src.char_exp;
            char_level.Value = src.char_level;
            // Reuses the held record when there is one: Map refills it in place, so hat.Value
            // keeps the same object and hat itself fires no change; a new record is built only
            // when the slot was empty.
            if (src.hat != null) {
                if (hat.Value == null) {
                    hat.Value = new ReactiveInventoryRecord(src.hat);
                } else {
                    hat.Value.Map(src.hat);
                }
            } else {
                // Clears a slot the source no longer carries; mapping a record with a hat, then
                // one without, then one with again builds two separate ReactiveInventoryRecord
                // instances.
                hat.Value = null;
            }
            if (src.wing != null) {
                if (wing.Value == null) {
                    wing.Value = new ReactiveInventoryRecord(src.wing);
                } else {
                    wing.Value.Map(src.wing);
                }
            } else {
                wing.Value = null;
            }
            if (src.bubble != null) {
                if (bubble.Value == null) {
                    bubble.Value = new ReactiveInventoryRecord(src.bubble);
                } else {
                    bubble.Value.Map(src.bubble);
                }
            } else {
                bubble.Value = null;
            }
            if (src.background != null) {
                if (background.Value == null) {
                    background.Value = new ReactiveInventoryRecord(src.background);
                } else {
                    background.Value.Map(src.background);
                }
            } else {
                background.Value = null;
            }
            if (src.sha != null) {
                if (sha.Value == null) {
                    sha.Value = new ReactiveInventoryRecord(src.sha);
                } else {
                    sha.Value.Map(src.sha);
                }
            } else {
                sha.Value = null;
            }
        }
    }
}
