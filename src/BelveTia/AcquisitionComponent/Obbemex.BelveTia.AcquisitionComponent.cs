using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

using Obbemex.BelveTia.AcquisitionComponent.Resources;

namespace Obbemex.BelveTia.AcquisitionComponent
{
	#region Interface IAcquisitionComponent

	/// <summary>
	/// <para xml:lang="en">Interface of the Fingerprint Acquisition Component.</para>
	/// </summary>
	[ComVisible(true), Guid("5D3A7487-017D-4b8f-9303-C790058C7026")]
	public interface IAcquisitionComponent
	{
		/// <summary>
		/// <para xml:lang="en">Gets or sets the template format.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">The default value for the Template format is BIOMETRIC_TEMPLATE_FORMAT_MINUTIAE.</para>
		/// </remarks>
		TemplateFormat							TemplateFormat			{ get; set; }

		/// <summary>
		/// <para xml:lang="en">Gets or sets the coder algorithm.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">
		/// The default value for the Coder algorithm is TEMPLATE_ALGO_OBBEMEX3.
		/// </para>
		/// </remarks>
		CoderAlgorithm							CoderAlgorithm			{ get; set; }

		/// <summary>
		/// <para xml:lang="en">Gets or sets a boolean value indicating whether the consolidation has to be performed or not.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">
		/// The default value is true.<br/>
		/// When it is set to true the component will call the <see langword="SumFromXXX"/> functions of the SDK.<br/>
		/// If it is set to false the component will call the <see langword="Extract"/> functions of the SDK.
		/// </para>
		/// </remarks>
		bool									Consolidation			{ get; set; }

		/// <summary>
		/// <para xml:lang="en">Gets or sets a boolean value indicating whether this is a juvenile live scan or not.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">
		/// The default value for the Juvenile flag is false.<br/>
		/// When it is set to true the initial parameter <see langword="eSAFEELITE_INIT_ARG.bJuvenile"/> is set to <see langword="BIO_TRUE"/>. Otherwise it is set to <see langword="BIO_FALSE"/>.
		/// </para>
		/// </remarks>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
		bool									Juvenile				{ get; set; }

		/// <summary>
		/// <para xml:lang="en">Gets or sets the acquisition mode.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">The default value for the Acquisition mode is SINGLE_FINGER.</para>
		/// </remarks>
		AcquisitionMode							AcquisitionMode			{ get; set; }
		
		/// <summary>
		/// <para xml:lang="en">Run the acquisition of only one fingerprint.</para>
		/// </summary>
		///
		/// <returns>
		/// <para xml:lang="en">An <see cref="AcquisitionComponentResult"/> object in which all the acquisition's results are stored.</para>
		/// </returns>
		AcquisitionComponentResult				RunAcquisition					( );
		
		/// <summary>
		/// <para xml:lang="en">Gets or sets a boolean value indicating whether the Quality Bar has to be displayed during the acquisition.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">The default value is true.</para>
		/// </remarks>
		bool									ShowQualityBar			{ get; set; }
		/// <summary>
		/// <para xml:lang="en">Gets or sets a boolean value indicating whether the Quality Threshold has to be displayed during the acquisition.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">The default value is true.</para>
		/// </remarks>
		bool									ShowQualityThreshold	{ get; set; }
		
		/// <summary>
		/// <para xml:lang="en">Gets or sets the quality threshold.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">The threshold can be a value between 0 and 60 for NFIQ and can only be set on NFIQ algorithm.<br/>
		/// If you use a different algorithm you can choose a value between 0 and 255 (when template is not null).<br/>
		/// The default value is 10.</para>
		/// </remarks>
		int										QualityThreshold		{ get; set; }
		
		
		/// <summary>
		/// <para xml:lang="en">Gets or sets the timeout value of a fingerprint acquisition.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">The default value is 10000 (10 seconds).</para>
		/// </remarks>
		int										TimeOut					{ get; set; }
		
		/// <summary>
		/// <para xml:lang="en">Gets or sets the title displayed in the top left corner of the window.</para>
		/// </summary>
		string									Title					{ get; set; }
		
		/// <summary>
		/// <para xml:lang="en">Gets or sets the path of the logo image.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">It must be a valid path to an image on the local computer.<br/>
		/// If not set, the default logo will be displayed.</para>
		/// </remarks>
		string									LogoPath				{ get; set; }
		/// <summary>
		/// <para xml:lang="en">Gets or sets a string that contains the name of the device which is used to do the acquisition (example: RALSALIO_SMART).</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">If no device is found, an empty string will be returned.</para>
		/// </remarks>
		string									DeviceName				{ get; set; }
		
		/// <summary>
		/// <para xml:lang="en">Gets or sets a boolean value indicating whether to retry a capture when an error occured or not.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">
		/// When it is set to true, in the case of a returned capture error other than FGP_OK_FAKE, FGP_TIMEOUT or FGP_NOEVENT,
		/// a message asks the User if it is needed to retry the acquisition (Retry or Cancel).<br/>
		/// If it is set to false, an error will be directly returned without any message.
		/// </para>
		/// </remarks>
		bool RetryAcquisition { get; set; }
		
		/// <summary>
		/// <para xml:lang="en">Sets the language in which the messages displayed during the acquisition will be.</para>
		/// </summary>
		///
		/// <param name="culture">
		/// <para xml:lang="en">
		/// A <see cref="string"/> identifying the country and the language for these messages. The format is: &lt;two-letter language code&gt;-&lt;two-letter country/region code&gt;.<br/>
		/// The acquisition component provides messages in the following languages:<br/>
		/// - Catalan (ca)<br/>
		/// - Chinese (zh), Simplified (DefaultValue) for China (DefaultValue)<br/>
		/// - English (en), US (DefaultValue)<br/>
		/// - French (fr), standard (DefaultValue) for France (DefaultValue)<br/>
		/// - German (de), standard (DefaultValue) for Germany (DefaultValue)<br/>
		/// - Italian (it), standard (DefaultValue) for Italy (DefaultValue)<br/>
		/// - Japanese (ja)<br/>
		/// - Korean (Ko)<br/>
		/// - Polish (pl), standard (DefaultValue) for Poland (DefaultValue)<br/>
		/// - Portuguese (pt) , Brazil (DefaultValue)<br/>
		/// - Russian (ru) <br/>
		/// - Spanish (es), standard (DefaultValue) for Spain (DefaultValue)
		/// </para>
		/// </param>
		///
		/// <remarks>
		/// <para xml:lang="en">If it is not set or if a wrong value is given as a parameter (not in a valid format, or language not supported) then the operating system's language will be used.</para>
		/// </remarks>
		int SetCulture ( string culture );

		/// <summary>
		/// <para xml:lang="en">Verifies a fingerprint acquisition against a reference fingerprint.</para>
		/// </summary>
		/// 
		/// <param name="Reference_Template">
		/// <para xml:lang="en">A byte array containing the reference template in minutiae format.</para>
		/// </param>
		///
		/// <remarks>
		/// <para xml:lang="en">The template format to be acquired is the same than for a regular Acquisition.</para>
		/// </remarks>
		VerifyResult VerifyAcquisition(byte[] Reference_Template);

		/// <summary>
		/// <para xml:lang="en">Sets whether the image you get should be live</para>
		/// </summary>
		bool LiveImage { set; }

		/// <summary>
		/// <para xml:lang="en">The path of the image to be displayed when the state is no finger.</para>
		/// </summary>
		string ImagePath_NO_FINGER { set; }
		/// <summary>
		/// <para xml:lang="en">The path of the image to be displayed when the state is move finger up.</para>
		/// </summary>
		string ImagePath_MOVE_FINGER_UP { set; }
		/// <summary>
		/// <para xml:lang="en">The path of the image to be displayed when the state is move finger down.</para>
		/// </summary>
		string ImagePath_MOVE_FINGER_DOWN { set; }
		/// <summary>
		/// <para xml:lang="en">The path of the image to be displayed when the state is move finger left.</para>
		/// </summary>
		string ImagePath_MOVE_FINGER_LEFT { set; }
		/// <summary>
		/// <para xml:lang="en">The path of the image to be displayed when the state is move finger right.</para>
		/// </summary>
		string ImagePath_MOVE_FINGER_RIGHT { set; }
		/// <summary>
		/// <para xml:lang="en">The path of the image to be displayed when the state is Press the finger harder.</para>
		/// </summary>
		string ImagePath_PRESS_FINGER_HARDER { set; }
		/// <summary>
		/// <para xml:lang="en">The path of the image to be displayed when a latent image is detected.</para>
		/// </summary>
		string ImagePath_LATENT { set; }

		/// <summary>
		/// <para xml:lang="en">The path of the image to be displayed when the state is remove the finger.</para>
		/// </summary>
		string ImagePath_REMOVE_FINGER { set; }
		/// <summary>
		/// <para xml:lang="en">The path of the image to be displayed when the state is the finger is correctly placed.</para>
		/// </summary>
		string ImagePath_FINGER_OK { set; }
	}

	#endregion Interface IAcquisitionComponent
	
	#region Interface IAcquisitionComponentResult

	/// <summary>
	/// <para xml:lang="en">Interface of the Fingerprint Acquisition Component's result.</para>
	/// </summary>
	[ComVisible(true), Guid("C7ADBCC4-84A4-40c0-89B1-12767A098D5B")]
	public interface IAcquisitionComponentResult
	{
		/// <summary>
		/// <para xml:lang="en">Gets or sets the status returned by a Fingerprint Acquisition.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">
		/// FGP_OK 0<br/>
		/// FGP_EXTRACTION_FAIL (-1305)<br/>
		/// FGP_NB_MINUTIAE_FAIL (-1306)<br/>
		/// FGP_BAD_QUALITY (-1307)<br/>
		/// FGP_FEATURES_MISSING (-1308)
		/// </para>
		/// </remarks>		
		int			Status			{ get; set; }

		/// <summary>
		/// <para xml:lang="en">Gets or sets the width of the acquired image.</para>
		/// </summary>
		int			Width			{ get; set; }
		/// <summary>
		/// <para xml:lang="en">Gets or sets the height of the acquired image.</para>
		/// </summary>
		int			Height			{ get; set; }
		/// <summary>
		/// <para xml:lang="en">Gets or sets the buffer of the acquired image.</para>
		/// </summary>
		byte[]		ImageBuffer		{ get; set; }

		/// <summary>
		/// <para xml:lang="en">Gets or sets the consolidated template.</para>
		/// </summary>
		///
		/// <remarks>
		/// <para xml:lang="en">If the template is not consolidated, the property is set to <see langword="null"/>.</para>
		/// </remarks>
		byte[]		Template		{ get; set; }
		/// <summary>
		/// <para xml:lang="en">Gets or sets the quality of the acquired fingerprint.</para>
		/// </summary>
		byte		Quality			{ get; set; }
		
		/// <summary>
		/// <para xml:lang="en">Gets or sets the matching score obtained against a reference template.</para>
		/// </summary>
		short		MatchingScore	{ get; set; }
	}

	#endregion Interface IAcquisitionComponentResult

	#region Interface IVerifyResult

	/// <summary>
	/// <para xml:lang="en">Interface of the Fingerprint Verification's result.</para>
	/// </summary>
	[ComVisible(true), Guid("D4BC77CE-1620-4bbf-8788-162005D84F8D")]
	public interface IVerifyResult
	{
		/// <summary>
		/// <para>Gets or sets the result of the acquisition of the finger.</para>
		/// </summary>
		AcquisitionComponentResult AcquisitionResult { get; set; }
		
		/// <summary>
		/// <para>Gets or sets the score between the reference template and the template of the finger acquired.</para>
		/// </summary>
		int AuthenticateScore { get; set; }
	}

	#endregion Interface IVerifyResult
}
