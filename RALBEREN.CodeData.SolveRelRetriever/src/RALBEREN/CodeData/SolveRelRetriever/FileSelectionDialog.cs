/*
 * Asks for a patient's first, middle and last name and ID in a dialog of labelled text boxes.
 * Typing starts in the first-name box, and the values are given back as a PatientInfo.
 */
using System.Drawing;
using System.Windows.Forms;
using RALBEREN.CodeData.Resource;
using RALBEREN.CodeData.TwelveLeadClient.BusinessEntities;

namespace RALBEREN.CodeData.SolveRelRetriever
{
    /// <summary>Takes the patient that the 12-lead reports are submitted for.</summary>
    public sealed class FileSelectionDialog : SimpleDialog
    {
        private readonly TextBox firstName = new TextBox();
        private readonly TextBox middleName = new TextBox();
        private readonly TextBox lastName = new TextBox();
        private readonly TextBox patientId = new TextBox();

        public FileSelectionDialog() : base(Resources.PatientCaption, new Size(360, 200))
        {
            SetContent(FieldTable(
                new Label { Text = Resources.FirstName }, firstName,
                new Label { Text = Resources.MiddleName }, middleName,
                new Label { Text = Resources.LastName }, lastName,
                new Label { Text = Resources.PatientIdCaption }, patientId));
            ActiveControl = firstName;
        }

        public PatientInfo PatientInfo
        {
            get
            {
                // A new PatientInfo is built from the boxes on each read, so it shows their
                // current text; an unfilled box gives an empty string.
                return new PatientInfo { FirstName = firstName.Text, MiddleName = middleName.Text, LastName = lastName.Text, PatientId = patientId.Text };
            }
        }
    }
}
