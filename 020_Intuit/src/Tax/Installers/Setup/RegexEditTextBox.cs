/*
 * A text box that checks its text against a regular expression on each text change and again on
 * validation. The result can be inverted with NegateRegEx. A failing check turns the text
 * ErrorColor and cancels Validating, which holds focus in the box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing;
namespace Intuit.Tax.Installers.Setup

{
    public class RegexEditTextBox : TextBox
    {

        private string m_regularExpression;
        private Color m_errorColor;
        private bool m_negate;
        private IContainer components;

        public RegexEditTextBox()
        {
            // ".*" matches any text, so the box passes until a pattern is set; negated, it never
            // passes.
            m_regularExpression = ".*";
            this.InitializeComponent();
        }

        public string RegularExpression
        {
            get
            {
                return m_regularExpression;
            }
            set
            {
                m_regularExpression = value;
            }
        }

        public bool NegateRegEx
        {
            get
            {
                return m_negate;
            }
            set
            {
                m_negate = value;
            }
        }

        public Color ErrorColor
        {
            get
            {
                return m_errorColor;
            }
            set
            {
                m_errorColor = value;
            }
        }

        /// <summary>
        /// The result comes from ValidContents, which reads Text directly; the input argument plays
        /// no part.
        /// </summary>
        private bool validate(string input)
        {
            bool valid = ValidContents();

            if (!ValidContents())
            {
                this.ForeColor = m_errorColor;
            }
            else
            {
                this.ForeColor = SystemColors.WindowText;
            }

            return valid;
        }

        private void validateInput(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!this.validate(this.Text))
            {
                // Cancelling keeps focus in the box until the contents pass.
                e.Cancel = true;
            }
        }

        private void textChanged(object sender, System.EventArgs e)
        {
            validate(this.Text);
        }

        public bool ValidContents()
        {
            // The Regex is built anew on each call, so a changed RegularExpression applies at the
            // next keystroke; an invalid pattern throws ArgumentException here.
            Regex r = new Regex(m_regularExpression);
            bool answer = false;
            // IsMatch finds a match anywhere unless the pattern is anchored: "\d" with "a1" gives
            // true, or false when negated.
            if (!NegateRegEx)
            {
                if (r.IsMatch(this.Text))
                {
                    answer = true;
                }
                else
                {
                    answer = false;
                }
            }
            else
            {
                if (r.IsMatch(this.Text))
                {
                    answer = false;
                }
                else
                {
                    answer = true;
                }
            }
            return answer;
        }

        protected override void Dispose(bool disposing)
        {

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Hooks both events to the check, so it runs on every edit and on leaving the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Validating += new System.ComponentModel.CancelEventHandler(this.validateInput);
            this.TextChanged += new System.EventHandler(this.textChanged);
            this.ResumeLayout(false);

        }
    }
}
