/*
 * Fills a label's text once at Start by replacing placeholder tokens in a template with
 * application and system values. With ExecuteInEditMode, the filled text also appears in the
 * editor.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LinkUIToParameter : MonoBehaviour {

	public Text outputField;
	public string codedTextTemplate;
	private string outputText;

	/// <summary>
	/// Start replaces &lt;AppName&gt; as &lt;ProductName&gt;; &lt;Year&gt; also works.
	/// </summary>
	[Tooltip("available fields:\n<CompanyName>\n<ProductName>\n<BundleID>\n<Version>\n<BundleVersionCode>\n<UnityVersion>\n<PersistentDataPath>\n<Platform>\n<SystemLanguage>")]
	private string bundleVersionCode;

	void Start () {		
	// Replacements run in order on the growing result, so a token that appears inside an earlier
	// substituted value is also replaced by a later step.
	outputText = codedTextTemplate.Replace("<CompanyName>", Application.companyName);		
	outputText = outputText.Replace("<AppName>", Application.productName);
	outputText = outputText.Replace("<ProductName>", Application.productName);
	outputText = outputText.Replace("<BundleID>", Application.bundleIdentifier);
	// Gets a "v" prefix: version 1.2 becomes "v1.2".
	outputText = outputText.Replace("<Version>", "v" + Application.version);
	outputText = outputText.Replace("<BundleVersionCode>", bundleVersionCode);
	outputText = outputText.Replace("<UnityVersion>", Application.unityVersion);
	outputText = outputText.Replace("<PersistentDataPath>", Application.persistentDataPath);
	outputText = outputText.Replace("<Platform>", Application.platform.ToString());
	outputText = outputText.Replace("<SystemLanguage>", Application.systemLanguage.ToString());
	// Uses the UTC year, so around New Year it can differ from the local year.
	outputText = outputText.Replace("<Year>", DateTime.UtcNow.Year.ToString());

	// Written only here, so changes to the template show up only when Start runs again.
	outputField.text = outputText;
	}
}
