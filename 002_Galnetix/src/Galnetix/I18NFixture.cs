/*
 * An attribute that holds a lookup key for UI text, plus two setup routines that fill a
 * presenter's text fields from it. Each routine uses reflection to find the presenter's public
 * instance members that carry the attribute. It handles single text components first and then
 * arrays of them, and assigns each one the string I18N.Get returns for the attribute's key. A
 * failure is logged for that member and does not stop the remaining members. The returned
 * CompositeDisposable is created empty and nothing is added to it.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Galnetix {
	public class I18NFixture : Attribute {
		public string Text { get; private set; }

		public I18NFixture(string text) {
			this.Text = text;
		}

		public static IDisposable SetupUIText(MVP.MonoPresenter presenter) {
			var broker = new CompositeDisposable ();
			var textsInView = MemberInfos.LookupAttributedMembers<Text, I18NFixture>(presenter, BindingFlags.Public | BindingFlags.Instance);
			foreach (var text in textsInView) {
				// Members without the attribute are skipped. When a member has several attributes,
				// each one overwrites the text, so the last attribute's key wins.
				if (text.Attributes.Any()) {
					try {
						foreach (var attribute in text.Attributes) {
							text.MemberValue.text = I18N.Get(attribute.Text);
						}
					} catch(Exception e) {
						Debug.LogError ("error occoured on I18NFixturing for " + text.MemberInfo.Name);
						Debug.LogException (e);
					}
				}
			}

			var textsArrayInView = MemberInfos.LookupAttributedMembers<Text[], I18NFixture>(presenter, BindingFlags.Public | BindingFlags.Instance);
			foreach (var texts in textsArrayInView) {
				if (texts.Attributes.Any()) {
					try {
						foreach (var attribute in texts.Attributes) {
							// Every element of the array gets the same string; a null array or
							// null element throws and is caught below.
							foreach (var text in texts.MemberValue) {
								text.text = I18N.Get (attribute.Text);
							}
						}
					} catch(Exception e) {
						Debug.LogError ("error occoured on I18NFixturing for " + texts.MemberInfo.Name);
						Debug.LogException (e);
					}
				}
			}
			return broker;
		}

		public static IDisposable SetupTMProUGUIText(MVP.MonoPresenter presenter) {
			var broker = new CompositeDisposable ();
			var tmproTextsInView = MemberInfos.LookupAttributedMembers<TMPro.TextMeshProUGUI, I18NFixture>(presenter, BindingFlags.Public | BindingFlags.Instance);
			foreach (var tmpro_text in tmproTextsInView) {
				if (tmpro_text.Attributes.Any()) {
					try {
						foreach (var attribute in tmpro_text.Attributes) {
							tmpro_text.MemberValue.text = I18N.Get(attribute.Text);
						}
					} catch(Exception e) {
						Debug.LogError ("error occoured on I18NFixturing for " + tmpro_text.MemberInfo.Name);
						Debug.LogException (e);
					}
				}
			}

			var tmproTextsArrayInView = MemberInfos.LookupAttributedMembers<TMPro.TextMeshProUGUI[], I18NFixture>(presenter, BindingFlags.Public | BindingFlags.Instance);
			foreach (var tmpro_texts in tmproTextsArrayInView) {
				if (tmpro_texts.Attributes.Any()) {
					try {
						foreach (var attribute in tmpro_texts.Attributes) {
							foreach (var text in tmpro_texts.MemberValue) {
								text.text = I18N.Get (attribute.Text);
							}
						}
					} catch(Exception e) {
						Debug.LogError ("error occoured on I18NFixturing for " + tmpro_texts.MemberInfo.Name);
						Debug.LogException (e);
					}
				}
			}
			return broker;
		}
	}
}
