using System;

namespace MibeNix
{
    /// <summary>
    /// All web sites require information about the web site that data is to 
    /// be retrieved from or send to. This class contains that information 
    /// which you should validate before you use the class.
    /// </summary>
    public class WebScript
    {
        /// <summary>
        /// Holds per-site settings only. Every field stays null until the caller fills it, and this
        /// class performs no checks.
        /// </summary>
        public string Version;
        public string UploadDirectory;
        public string DownloadDirectory;

        //   - Login URL and fields
        public string ProductionUrl;
        /// <summary>
        /// Alternative site address to ProductionUrl, kept alongside it.
        /// </summary>
        public string TestingUrl;
        public string UrlNotRetrievedMessage;
        /// <summary>
        /// Names of the sign-on form fields, entered as they appear in the site's page.
        /// </summary>
        public string UsernameEditBox;
        public string PasswordEditBox;
        public string SignOnFormName;
        public string InvalidSignOnMessage;
        public string ChangePasswordMessage;

        //   - Change Password
        public string OldPasswordEditBox;
        public string NewPasswordEditBox;
        public string ConfirmPasswordEditBox;
        public string ChangePasswordFormName;
        public string AccountOptionsUrl;

        //   - upload, download, and delete
        public string EnableWizardJavaScript;
        public string DisableWizardJavaScript;
        public string UploadFolderName;

        //   - Upload zip file verify that the file is uploaded
        public string RunWizardJavaScript;
        public string FileUploadEditBox;
        public string FileUploadButton;
        public string PostUploadSuccessMessage;

        //   - Download and delete file
        public string FolderViewLink;
        public string DistributionLink;
        public string DownloadTestLink;
        public string DownloadFromLink;

        //     * filter for download selection
        public string DownloadFmFilter;
        public string DownloadListFilter;
        public string DownloadFileLink;
        public string DeleteFileLink;
        public string HomePageLink;

        //log off
        public string SignOutLink;

        //   - MoveIt Wizard java applet information
        public string MoveItUploadDialogTitle;
        /// <summary>
        /// Text searched for to recognise the upload wizard window, alongside
        /// MoveItUploadDialogTitle.
        /// </summary>
        public string MoveItUploadDialogSearch;
        public string AddFileButtonCaption;
        public string NextButtonCaption;
        public string SelectFileDialogTitle;
        public string UploadAsZipButtonCaption;
        public string WizardUploadSuccessMessage;
        public string WizardTransferFailedMessage;
        public string DestinationDialogTitle;
        public string DownloadWizardDialogTitle;

        // (AutoComplete button on message box)
        public string AutoCompleteDialogTitle;
        
        // (Digital certificate message box)
        public string DigitalCertDialogTitle;

        // (Message box - MS IE Warning)
        public string MsIeWarningDialogTitle;

        // (Message box - ... contacts Microsoft ... for automatic updates ... )
        public string IeMessageDialogTitle;

        /// <summary>
        /// Window/IE message box
        /// </summary>
        public string WindowsIeDialogTitle;
        /// <summary>
        /// Captions of browser pop-up windows that are recognised and answered during a session.
        /// </summary>
        public string MessageFromWebpageTitle;
        public string SecurityAlertDialogTitle;

        // MoveIt Wizard dialog (not a Windows dialog)
        public string ChooseFileDialogTitle;
        public string ChooseFileToUploadTitle;

        /// <summary>
        /// MoveIt Download Wizard window captions within java window
        /// </summary>
        public string FileDownloadDialogTitle;

        /// <summary>
        /// Windows/IE dialogs in MoveIt Wizard during Initiate Download regime
        /// </summary>
        public string DownloadSecurityDialogTitle;
        /// <summary>
        /// Titles of the dialogs that follow each other while a download is saved.
        /// </summary>
        public string DownloadSaveAsDialogTitle;
        public string DownloadCompleteDialogTitle;

        /// <summary>
        /// Message File Window button captions
        /// </summary>
        public string OkButtonCaption;
        /// <summary>
        /// Button captions, which are matched as text. They must follow the language of the
        /// installed Windows and browser.
        /// </summary>
        public string CancelButtonCaption;
        public string YesButtonCaption;
        public string NoButtonCaption;
        public string OpenButtonCaption;
        public string SaveButtonCaption;
        public string CloseButtonCaption;
    }
}
