/*
 * Describes an aspect ratio as width and height parts plus their quotient, computed once in the
 * constructor. It offers three shared instances built by the static constructor.
 */
namespace Dranefen.Plugins.Searching {
    class RatioCriterion {
        public static RatioCriterion Square;
        public static RatioCriterion Standard;
        public static RatioCriterion Widescreen;
        private float ratio;
        private float widthRatio;
        private float heightRatio;

        public RatioCriterion(float widthRatio, float heightRatio) {
            this.widthRatio = widthRatio;
            this.heightRatio = heightRatio;
            // The quotient is computed once; for example, 16 / 9 gives about 1.778. A heightRatio
            // of zero gives infinity or NaN under float division rather than an exception.
            this.ratio = this.widthRatio / this.heightRatio;
        }

        /// <summary>
        /// Runs once before first use of the type and creates the 1:1, 4:3 and 16:9 instances.
        /// </summary>
        static RatioCriterion() {
            Square = new RatioCriterion(1, 1);
            Standard = new RatioCriterion(4, 3);
            Widescreen = new RatioCriterion(16, 9);
        }

        public float Ratio
        {
            get { return this.ratio; }
        }

        public float WidthRatio
        {
            get { return this.widthRatio; }
        }

        public float HeightRatio
        {
            get { return this.heightRatio; }
        }
    }
}
