/*
 * Draws a method with a long parameter list as its name in the left half, then a parameter list of
 * dots in parentheses.
 */
using SwiftVisLib;

using NosePrintsScanner;

namespace NosePrintsViz.Smells
{
    class LongParameterList
        : AbstractSmell
    {
        #region AbstractSmell implementation

        /// <summary>
        /// Slots below MinParameters get filled dots and the rest up to MaxParameters empty ones;
        /// with MaxParameters 0 no slot and no parentheses are drawn.
        /// </summary>
        protected override void DoDraw(MovieClip clip, object smellInfo, int x, int y, int w, int h)
        {
            LongParameterListSmell l = (LongParameterListSmell)smellInfo;


            // Name

            MovieClip namemc = clip.CreateSubMovieClip(0, 0, w / 2, h);
            namemc.CenteredString(l.Name, m_textBrush);

            // Parameters

            int paramXPadding = 7;
            // The list gets the width left after the name, less the padding.
            MovieClip parametercontmc = clip.CreateSubMovieClip(0, 0, w - namemc.Width - paramXPadding, h);

            int parameterx = 0,
                parametery = parametercontmc.Height / 2 - 5;

            // Each slot is 18 by 14: a 10 px dot, then a comma or closing parenthesis at X 10,
            // lifted 3 px.
            for (int i = 0; i < l.MaxParameters; ++i)
            {
                MovieClip parametermc = parametercontmc.CreateSubMovieClip(0, 0, 18, 14);

                MovieClip dotmc = parametermc.CreateSubMovieClip(0, 0, 10, 10);
                MovieClip commamc = parametermc.CreateSubMovieClip(10, -3, 8, 14);

                if (i == 0)
                {
                    // The "(" sits 7 px left of the first slot, outside it.
                    MovieClip firstchar = parametermc.CreateSubMovieClip(-paramXPadding, -3, 8, 14);
                    firstchar.LeftString("(", m_textBrush);
                }

                if (i < l.MinParameters)
                    DrawDot(dotmc, m_mainBrush);
                else
                    DrawEmptyDot(dotmc, m_mainPen);

                if (i == l.MaxParameters - 1)
                    commamc.LeftString(")", m_textBrush);
                else
                    commamc.LeftString(",", m_textBrush);
            }

            // Flows the slots from X 0, about mid-height, 2 px apart, wrapping into rows 15 px
            // apart when they pass the container width.
            Render.Space(parameterx, parametery, 2, 1, parametercontmc.Children, parametercontmc.Width);

            Render.After(namemc, parametercontmc);
            // Shifting right by the padding keeps the "(" drawn at -7 clear of the name.
            parametercontmc.X += paramXPadding;
        }

        /// <summary>
        /// With 7 maximum and 2 minimum, the sample shows two filled dots and five empty ones.
        /// </summary>
        protected override object Example(int x, int y, int w, int h)
        {
            LongParameterListSmell l = new LongParameterListSmell();
            l.MaxParameters = 7;
            l.MinParameters = 2;
            l.Name = "LongParameterList";

            return l;
        }

        #endregion
    }
}
