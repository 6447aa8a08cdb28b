/*
 * Declares two enums whose members take implicit values from zero in declaration order, so
 * CornerTypes.LowerRight is 1 and LinkTypeEnum.SoundToPlay is 18; inserting or reordering members
 * shifts every later value.
 */
namespace IBookComposer.Data {
    
    
    enum CornerTypes {
        
        UpperLeft,
        
        LowerRight,
    }
    
    enum LinkTypeEnum {
        
        CustomShape,
        
        Document,
        
        ExcerciseBook,
        
        ExcerciseSheet,
        
        ExcerciseOther,
        
        Test,
        
        Web,
        
        Navigation,
        
        Image,
        
        Audio,
        
        Video,
        
        Animation,
        
        Interactive,
        
        TextNote,
        
        AudioNote,
        
        CustomShapeNavigation,
        
        BackNavigation,
        
        OfflineWeb,
        
        SoundToPlay,
    }
}
