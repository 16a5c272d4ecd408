<?xml version="1.0" encoding="utf-8"?>
<!--
  Writes the MSBuild project of the studio's output from a project's XML: the database project
  (DatabaseProjectSettings, its classes in the Output folder) or the managed types project
  (ManagedTypeProject, its classes in Output\Objects). The project file is written into Output.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns="http://schemas.microsoft.com/developer/msbuild/2003">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/*">
    <xsl:variable name="extension">
      <xsl:choose>
        <xsl:when test="@Language = 'VB'">vb</xsl:when>
        <xsl:otherwise>cs</xsl:otherwise>
      </xsl:choose>
    </xsl:variable>
    <xsl:variable name="folder">
      <xsl:if test="name() = 'ManagedTypeProject'">Objects\</xsl:if>
    </xsl:variable>
    <xsl:variable name="assembly" select="DLLSetting/@Name"/>
    <Project DefaultTargets="Build">
      <PropertyGroup>
        <Configuration Condition=" '$(Configuration)' == '' ">Debug</Configuration>
        <Platform Condition=" '$(Platform)' == '' ">AnyCPU</Platform>
        <ProjectGuid>
          <xsl:if test="not(starts-with(@ProjectGuid, '{'))">{</xsl:if>
          <xsl:value-of select="@ProjectGuid"/>
          <xsl:if test="not(starts-with(@ProjectGuid, '{'))">}</xsl:if>
        </ProjectGuid>
        <OutputType>Library</OutputType>
        <RootNamespace>
          <xsl:value-of select="@Namespace | Class[1]/@Namespace"/>
        </RootNamespace>
        <AssemblyName>
          <xsl:choose>
            <xsl:when test="substring($assembly, string-length($assembly) - 3) = '.dll'">
              <xsl:value-of select="substring($assembly, 1, string-length($assembly) - 4)"/>
            </xsl:when>
            <xsl:otherwise>
              <xsl:value-of select="$assembly"/>
            </xsl:otherwise>
          </xsl:choose>
        </AssemblyName>
        <DebugSymbols>
          <xsl:value-of select="DLLSetting/@GenerateDebugSymbols"/>
        </DebugSymbols>
        <OutputPath>bin\$(Configuration)\</OutputPath>
      </PropertyGroup>
      <ItemGroup>
        <Reference Include="System"/>
        <Reference Include="System.Data"/>
        <Reference Include="System.Xml"/>
        <xsl:for-each select="DLLSetting/Reference/Include">
          <Reference>
            <xsl:attribute name="Include">
              <xsl:if test="not(starts-with(translate(., 'SYTEM', 'sytem'), 'system'))">..\</xsl:if>
              <xsl:value-of select="."/>
            </xsl:attribute>
          </Reference>
        </xsl:for-each>
        <xsl:for-each select="ManagedTypeSettings/DLLSetting">
          <Reference Include="..\Bin\{@Name}"/>
        </xsl:for-each>
      </ItemGroup>
      <ItemGroup>
        <xsl:for-each select="Class">
          <Compile Include="{$folder}{@Name}.{$extension}"/>
        </xsl:for-each>
      </ItemGroup>
      <xsl:choose>
        <xsl:when test="@Language = 'VB'">
          <Import Project="$(MSBuildToolsPath)\Microsoft.VisualBasic.targets"/>
        </xsl:when>
        <xsl:otherwise>
          <Import Project="$(MSBuildToolsPath)\Microsoft.CSharp.targets"/>
        </xsl:otherwise>
      </xsl:choose>
    </Project>
  </xsl:template>
</xsl:stylesheet>
