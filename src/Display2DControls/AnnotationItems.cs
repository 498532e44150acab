using DisplayInterfaces;

namespace Display2DControls
{
    /// <summary>
    /// An annotation type, with a style class or -1 for all of them, that a curve display
    /// remembers so that it applies to the annotation of the curves added later.
    /// </summary>
    public class AnnotationItem
    {
        private AnnotationTypes m_AnnotationType;
        private int m_StyleClass;

        public AnnotationItem(AnnotationTypes AnnotationType, int StyleClass)
        {
            m_AnnotationType = AnnotationType;
            m_StyleClass = StyleClass;
        }

        public AnnotationTypes AnnotationType
        {
            get
            {
                return m_AnnotationType;
            }
        }

        public int StyleClass
        {
            get
            {
                return m_StyleClass;
            }
        }
    }

    /// <summary>
    /// An annotation that is hidden.
    /// </summary>
    public class AnnotationHideItem : AnnotationItem
    {
        public AnnotationHideItem(AnnotationTypes AnnotationType, int StyleClass) : base(AnnotationType, StyleClass)
        {
        }
    }

    /// <summary>
    /// An annotation that is disabled.
    /// </summary>
    public class AnnotationDisableItem : AnnotationItem
    {
        public AnnotationDisableItem(AnnotationTypes AnnotationType, int StyleClass) : base(AnnotationType, StyleClass)
        {
        }
    }
}
